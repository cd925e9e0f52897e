/*
 * Holds one supplier record in memory and moves it to and from SQL Server through ADO.NET. Callers
 * set Connection, fill the properties or an ID, then call FetchData, InsertData, UpdateData or
 * DeleteData, and read ErrorMsg when a call returns false or null. All database methods share one
 * connection, command, reader and SQL-string field, and most close the connection when it is not
 * Closed before opening it again, so calls must run one at a time. Writes run inside a
 * SqlTransaction that is committed on success and rolled back when a statement fails. Deletion
 * checks journal, name and address references across many tables, then removes the supplier, its
 * other-info rows, the names and addresses the checks allow, and its contacts. Further helpers
 * build grid data, load mandatory-field flags and defaults, propose codes from a prefix, detect
 * duplicate names or codes, and take or release a per-user lock.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// Summary description for Supplier.
	/// </summary>
	public class Supplier
	{	
		//define global objects
		private SqlDataReader objReader;
		/// <summary>
		/// These fields, with the reader field above, are shared by the database methods. Each call
		/// assigns its own strSQL, sqlComm and objReader, so a helper called in the middle of
		/// another method (GetHideClosedSuppliers, GetSupplierName, the existence and count checks)
		/// replaces them. The calling method must therefore build its own command only after such a
		/// helper returns. sqlConn is the connection supplied through the Connection property, and
		/// the methods open and close it themselves.
		/// </summary>
		private SqlConnection sqlConn;
		private string strSQL;
		private SqlCommand sqlComm;
		/// <summary>
		/// Assigned by BeginTransaction in InsertData, UpdateData, UpdateLastYearCost and the
		/// delete methods, and null until the first of these runs. Most catch blocks test
		/// sqlTran.Connection, which ADO.NET sets to null once a transaction has been committed or
		/// rolled back. Rollback is therefore attempted only on a transaction that is still
		/// pending.
		/// </summary>
		private SqlTransaction sqlTran = null;
		/// <summary>
		/// Sentinel for an unset date, in year 1. AddDateParameter sends any date whose Year is not
		/// greater than 1 as DBNull, so the dates InitDatabaseFields resets to this value are
		/// stored as NULL.
		/// </summary>
		private DateTime dtNull = new DateTime(1, 1, 1);
		
		//Variable Declaration
		private int intID;
		/// <summary>
		/// Random number that GenerateID assigns before each insert and that is saved in the RefID
		/// column. It is separate from intID, which holds the identity value the database returns
		/// for the row.
		/// </summary>
		private int intRefID;
		private string strCode;
		private string strRefNo;
		/// <summary>
		/// Key of the row in the Name table. FetchData and FetchGridData join on it to obtain Name,
		/// and DeleteData may remove that Name row when no other record refers to it.
		/// </summary>
		private int intNameID;
		private string strName;
		private int intTypeID;
		private string strFileAs;
		/// <summary>
		/// Keys of up to three Address rows. Only AddrID1 is joined to read address text in
		/// FetchData and FetchGridData, while DeleteData checks all three and may delete them.
		/// </summary>
		private int intAddrID1;
		private int intAddrID2;
		private int intAddrID3;
		private string strAddr11;
		private string strAddr12;
		private string strAddr13;
		private string strAddr14;
		private string strCity1;
		private string strCounty1;
		private string strPostCode1;
		private string strCountry1;
		private string strAddr21;
		private string strAddr22;
		private string strAddr23;
		private string strAddr24;
		private string strCity2;
		private string strCounty2;
		private string strPostCode2;
		private string strCountry2;
		private string strAddr31;
		private string strAddr32;
		private string strAddr33;
		private string strAddr34;
		private string strCity3;
		private string strCounty3;
		private string strPostCode3;
		private string strCountry3;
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
		/// Contact1ID and Contact2ID are keys into the Contact table. The display name comes from
		/// the Name row that the Contact row points at, and Contact1NameID and Contact2NameID hold
		/// that Name key.
		/// </summary>
		private int intContact1ID;
		private int intContact1AddrID;
		private string strContact1;
		private string strPosition1;
		private int intContact2ID;
		private int intContact2AddrID;
		private string strContact2;
		private string strPosition2;
		private int intContact1NameID;
		private int intContact2NameID;
		private int intNominalID;
		private string strNominalCode;
		private int intVATID;
		private string strVATCode;
		/// <summary>
		/// Rate read from the VATRate row joined on VATID. InsertData and UpdateData also write it,
		/// together with VATCode, into the supplier row itself.
		/// </summary>
		private double dblVATRate;
		private int intCurrencyID;
		private string strCurrencyDesc;
		private int intCreditTermsID;
		private string strCreditTermsDesc;
		private int intSettlementDays;
		private double dblSettlementDisc;
		private double dblCreditLimit;
		/// <summary>
		/// Only UpdateLastYearCost writes this to the database. InsertData and UpdateData leave the
		/// CostLastYear column out of their SQL.
		/// </summary>
		private double dblCostLastYear;
		private string strVATNumber;
		/// <summary>
		/// Status key. InitDatabaseFields starts it at 1, and FetchData, InsertData and UpdateData
		/// turn a 0 into 1; FetchData also sets the description to Active in that case.
		/// </summary>
		private int intStatusID;
		private string strStatusDesc;
		private int intSetByID;
		private string strReason;
		private string strSendMail;
		private DateTime dtDateSet;
		/// <summary>
		/// Categories and CategoriesDesc are sent as NText parameters, while the other text fields
		/// are sent as Char.
		/// </summary>
		private string strCategories;
		private string strCategoriesDesc;
		private int intUserID;
		private DateTime dtCreatedOn;
		private DateTime dtLastChangedOn;
		/// <summary>
		/// Text of the most recent failure. SqlException handlers store only the exception message,
		/// while the other handlers store the full ex.ToString() text. Successful calls leave it as
		/// it was, and only InitDatabaseFields clears it.
		/// </summary>
		private string strErrMsg;
		/// <summary>
		/// Mandatory flags held as text. InitMandatoryVariables sets every one to No, and
		/// FetchSupplierMandatoryData replaces them with the values found in the SupplierMandatory
		/// table. This class only stores the flags and never checks field values against them.
		/// </summary>
		private string strRefNoMandatory;
		private string strFileAsMandatory;
		private string strAddr11Mandatory;
		private string strAddr12Mandatory;
		private string strAddr13Mandatory;
		private string strAddr14Mandatory;
		private string strCity1Mandatory;
		private string strCounty1Mandatory;
		private string strPostCode1Mandatory;
		private string strCountry1Mandatory;
		private string strAddr21Mandatory;
		private string strAddr22Mandatory;
		private string strAddr23Mandatory;
		private string strAddr24Mandatory;
		private string strCity2Mandatory;
		private string strCounty2Mandatory;
		private string strPostCode2Mandatory;
		private string strCountry2Mandatory;
		private string strAddr31Mandatory;
		private string strAddr32Mandatory;
		private string strAddr33Mandatory;
		private string strAddr34Mandatory;
		private string strCity3Mandatory;
		private string strCounty3Mandatory;
		private string strPostCode3Mandatory;
		private string strCountry3Mandatory;
		private string strPhone1Mandatory;
		private string strPhone2Mandatory;
		private string strMobile1Mandatory;
		private string strMobile2Mandatory;
		private string strFaxMandatory;
		private string strEmail1Mandatory;
		private string strEmail2Mandatory;
		private string strWebMandatory;
		private string strContact1IDMandatory;
		private string strPosition1IDMandatory;
		private string strContact2IDMandatory;
		private string strPosition2IDMandatory;
		private string strTypeIDMandatory;
		private string strNominalIDMandatory;
		private string strVATIDMandatory;
		private string strCurrencyIDMandatory;
		private string strCreditTermsIDMandatory;
		private string strSettlementDaysMandatory;
		private string strSettlementDiscMandatory;
		private string strCreditLimitMandatory;
		private string strVATNumberMandatory;
		private string strSkypeId;

        /// <summary>
        /// Bank details. FetchGridData trims surrounding spaces from these values, while FetchData
        /// copies them as stored.
        /// </summary>
        private string strBankName;
        private string strBranchName;
        private string strBankSortCode;
        private string strBankAccountNumber;
        private string strBIC;
        private string strIBAN;
		
		//This procedure resets all the local fields
		public void InitDatabaseFields()
		{
			// Resets the data fields to blanks, zero and the year-1 date. ID is not part of this
			// reset, and FetchData relies on that because it queries by ID straight after calling
			// this method. The connection and the mandatory flags are also left unchanged.
			int iDefault = 0;
			DateTime Null = dtNull;
			string strDefault = "";
			double dDefault = 0;
			
			strCode = strDefault;
			strName = strDefault;
			intNameID = iDefault;
			strRefNo = strDefault;
			intRefID = iDefault;
			intTypeID = iDefault;
			strFileAs = strDefault;
			intAddrID1 = iDefault;
			intAddrID2 = iDefault;
			intAddrID3 = iDefault;
			strAddr11 = strDefault;
			strAddr12 = strDefault;
			strAddr13 = strDefault;
			strCity1 = strDefault;
			strCounty1 = strDefault;
			strPostCode1 = strDefault;
			strCountry1 = strDefault;
			strPhone1 = strDefault;
			strPhone2 = strDefault;
			strMobile1 = strDefault;
			strMobile2 = strDefault;
			strFax = strDefault;
			strEmail1 = strDefault;
			strEmail2 = strDefault;
			strWeb = strDefault;
			strOther1 = strDefault;
			strOther2 = strDefault;
			intContact1ID = iDefault;
			intContact1AddrID = iDefault;
			strContact1 = strDefault;
			strPosition1 = strDefault;
			intContact2ID = iDefault;
			intContact2AddrID = iDefault;
			strContact2 = strDefault;
			strPosition2 = strDefault;
			intContact1NameID = iDefault;
			intContact2NameID = iDefault;
			intNominalID = iDefault;
			strNominalCode = strDefault;
			intVATID = iDefault;
			strVATCode = strDefault;
			dblVATRate = dDefault;
			intCurrencyID = iDefault;
			strCurrencyDesc = strDefault;
			intCreditTermsID = iDefault;
			strCreditTermsDesc = strDefault;
			intSettlementDays = iDefault;
			dblSettlementDisc = dDefault;
			dblCreditLimit = dDefault;
			strVATNumber = strDefault;
			// A fresh supplier starts with status 1 and the description Active rather than 0.
			intStatusID = 1;
			strStatusDesc = "Active";
			strReason = strDefault;
			strSendMail = strDefault;
			intSetByID = iDefault;
			// The year-1 value makes AddDateParameter store NULL for DateSet, CreatedOn and
			// LastChangedOn until the caller assigns real dates.
			dtDateSet = Null;
			strCategories = strDefault;
			strCategoriesDesc = strDefault;
			intUserID = iDefault;
			dtCreatedOn = Null;
			dtLastChangedOn = Null;
			strErrMsg = strDefault;
			strSkypeId = strDefault;
            strBankName = strDefault;
            strBranchName = strDefault;
            strBankSortCode = strDefault;
            strBankAccountNumber = strDefault;
            strBIC = strDefault;
            strIBAN = strDefault;
		}

		//This procedure resets all the Mandatory variables
		public void InitMandatoryVariables()
		{
			// Every flag starts at No, so a SupplierMandatory table with no rows leaves all fields
			// at No. FetchSupplierMandatoryData calls this before it reads the table.
			strRefNoMandatory = "No";
			strFileAsMandatory = "No";
			
			strContact1IDMandatory = "No";
			strPosition1IDMandatory = "No";
			strContact2IDMandatory = "No";
			strPosition2IDMandatory = "No";
			strTypeIDMandatory = "No";
			strVATNumberMandatory = "No";
			strNominalIDMandatory = "No";
			strCurrencyIDMandatory = "No";
			strCreditTermsIDMandatory = "No";
			strVATIDMandatory = "No";
			strSettlementDaysMandatory = "No";
			strSettlementDiscMandatory = "No";
			strCreditLimitMandatory = "No";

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

			strPhone1Mandatory = "No";
			strPhone2Mandatory = "No";
			strMobile1Mandatory = "No";
			strMobile2Mandatory = "No";
			strFaxMandatory = "No";
			strEmail1Mandatory = "No";
			strEmail2Mandatory = "No";
			strWebMandatory = "No";
		}

		//This section sets and retrieves the ID
		public int ID
		{
			// Identity key of the Supplier row. InsertData sets it from SELECT @@IDENTITY.
			// FetchData, UpdateData, both lock methods, DeleteData and UpdateLastYearCost use it
			// to pick the row.
			get{return intID;}
			set{intID = value;}
		}
		//This Properties Sets and Gets the Supplier ID
		public int RefID 
		{
			// Random number from GenerateID, stored alongside the identity key and read back by
			// FetchData and FetchGridData.
			get{return intRefID;}
			set{intRefID = value;}
		}

		//This Properties Sets and Gets the Supplier RefNo
		public string RefNo 
		{
			get{return strRefNo;}
			set{strRefNo = value;}
		}

		//This Properties Sets and Gets the Supplier Code
		public string Code 
		{
			get{return strCode;}
			set{strCode = value;}
		}
		//This Properties Sets and Gets the Supplier NameID
		public int NameID
		{
			get{return intNameID;}
			set{intNameID = value;}
		}
		//This Properties Sets and Gets the Name
		public string Name
		{
			get{return strName;}
			set{strName = value;}
		}
		//This Properties Sets and Gets the Supplier TypeID
		public int TypeID 
		{
			get{return intTypeID;}
			set{intTypeID = value;}
		}

		//This Properties Sets and Gets the Supplier FileAs
		public string FileAs
		{
			get{return strFileAs;} 
			set{strFileAs = value;}
		}

		//This Properties Sets and Gets the Supplier AddrID1
		public int AddrID1
		{
			get{return intAddrID1;}
			set{intAddrID1 = value;}
		}
		//This Properties Sets and Gets the Supplier AddrID2
		public int AddrID2 
		{
			get{return intAddrID2;}
			set{intAddrID2 = value;}
		}

		//This Properties Sets and Gets the Supplier AddrID3
		public int AddrID3 
		{
			get{return intAddrID3;}
			set{intAddrID3 = value;}
		}

		//This Properties Sets and Gets the Supplier Contact1ID
		public int Contact1ID 
		{
			get{return intContact1ID;}
			set{intContact1ID = value;}
		}

		//This Properties Sets and Gets the Supplier Contact1 Name ID
		public int Contact1NameID
		{
			get{return intContact1NameID;}
			set{intContact1NameID = value;}
		}

		//This Properties Sets and Gets the Supplier Contact2 Name ID
		public int Contact2NameID
		{
			get{return intContact2NameID;}
			set{intContact2NameID = value;}
		}

		//This Properties Sets and Gets the Supplier Contact1AddrID
		public int Contact1AddrID 
		{
			get{return intContact1AddrID;}
			set{intContact1AddrID = value;}
		}
		//This Properties Sets and Gets the Supplier Contact1
		public string Contact1 
		{
			get{return strContact1;}
			set{strContact1 = value;}
		}

		//This Properties Sets and Gets the Supplier Position1
		public string Position1 
		{
			get{return strPosition1;}
			set{strPosition1 = value;}
		}

		//This Properties Sets and Gets the Supplier Contact2ID
		public int Contact2ID
		{
			get{return intContact2ID;}
			set{intContact2ID = value;}
		}

		//This Properties Sets and Gets the Supplier Contact2AddrID
		public int Contact2AddrID 
		{
			get{return intContact2AddrID;}
			set{intContact2AddrID = value;}
		}

		//This Properties Sets and Gets the Supplier Contact2
		public string Contact2 
		{
			get{return strContact2;}
			set{strContact2 = value;}
		}

		//This Properties Sets and Gets the Supplier Position2
		public string Position2 
		{
			get{return strPosition2;}
			set{strPosition2 = value;}
		}

		//This Properties Sets and Gets the Supplier NominalID
		public int NominalID 
		{
			get{return intNominalID;}
			set{intNominalID = value;}
		}

		//This Properties Sets and Gets the Supplier VATID
		public int VATID 
		{
			get{return intVATID;}
			set{intVATID = value;}
		}

		//This Properties Sets and Gets the Supplier VATCode
		public string VATCode 
		{
			get{return strVATCode;}
			set{strVATCode = value;}
		}
		//This Properties Sets and Gets the Supplier VATRate
		public double VATRate 
		{
			get{return dblVATRate;}
			set{dblVATRate = value;}
		}

		//This Properties Sets and Gets the Supplier CurrencyID
		public int CurrencyID 
		{
			get{return intCurrencyID;}
			set{intCurrencyID = value;}
		}

		//This Properties Sets and Gets the Supplier CreditTermsID
		public int CreditTermsID 
		{
			get{return intCreditTermsID;}
			set{intCreditTermsID = value;}
		}

		//This Properties Sets and Gets the Supplier SettlementDays
		public int SettlementDays 
		{
			get{return intSettlementDays;}
			set{intSettlementDays = value;}
		}

		//This Properties Sets and Gets the Supplier SettlementDisc
		public double SettlementDisc 
		{
			get{return dblSettlementDisc;}
			set{dblSettlementDisc = value;}
		}

		//This Properties Sets and Gets the Supplier CreditLimit
		public double CreditLimit 
		{
			get{return dblCreditLimit;}
			set{dblCreditLimit = value;}
		}

		//This Properties Sets and Gets the Supplier CostLastYear
		public double CostLastYear
		{
			get{return dblCostLastYear;}
			set{dblCostLastYear = value;}
		}
        
		//This Properties Sets and Gets the Supplier VATNumber
		public string VATNumber 
		{
			get{return strVATNumber;}
			set{strVATNumber = value;}
		}

		//This Properties Sets and Gets client Statusset
		public int StatusID 
		{
			get{return intStatusID;}
			set{intStatusID =value;}
		}

		//This Properties Sets and Gets client Status
		public string StatusDesc 
		{
			get{return strStatusDesc;}
			set{strStatusDesc =value;}
		}

		//This Properties Sets and Gets client Reason
		public string Reason 
		{
			get{return strReason;}
			set{strReason =value;}
		}

		//This Properties Sets and Gets client Send Mail
		public string SendMail 
		{
			get{return strSendMail;}
			set{strSendMail =value;}
		}

		//This Properties Sets and Gets client Set By
		public int SetByID 
		{
			get{return intSetByID;}
			set{intSetByID =value;}
		}

		//This Properties Sets and Gets Date Set
		public DateTime DateSet 
		{
			get{return dtDateSet;}
			set{dtDateSet =value;}
		}

		//This Properties Sets and Gets the Supplier Categories
		public string Categories
		{
			get{return strCategories;} 
			set{strCategories =value;}
		}
		//This Properties Sets and Gets the Supplier CategoriesDesc
		public string CategoriesDesc 
		{
			get{return strCategoriesDesc;}
			set{strCategoriesDesc =value;}
		}

		//This Properties Sets and Gets the UserID
		public int UserID 
		{
			get{return intUserID;}
			set{intUserID =value;}
		}

		//This Properties Sets and Gets the CreatedOn
		public DateTime CreatedOn 
		{
			get{return dtCreatedOn;}
			set{dtCreatedOn = value;}
		}

		//This Properties Sets and Gets the LastChangedOn
		public DateTime LastChangedOn 
		{
			get{return dtLastChangedOn;}
			set{dtLastChangedOn = value;}
		}
		//This Properties Sets and Gets the Addr11
		public string Addr11 
		{
			get{return strAddr11;}
			set{strAddr11 = value;}
		}
		//This Properties Sets and Gets the Addr12
		public string Addr12 
		{
			get{return strAddr12;}
			set{strAddr12 = value;}
		}
		//This Properties Sets and Gets the Addr13
		public string Addr13 
		{
			get{return strAddr13;}
			set{strAddr13 = value;}
		}
		//This Properties Sets and Gets the Addr14
		public string Addr14 
		{
			get{return strAddr14;}
			set{strAddr14 = value;}
		}
		//This Properties Sets and Gets the City1
		public string City1 
		{
			get{return strCity1;}
			set{strCity1 = value;}
		}
		//This Properties Sets and Gets the County1
		public string County1 
		{
			get{return strCounty1;}
			set{strCounty1 = value;}
		}
		//This Properties Sets and Gets the PostCode1
		public string PostCode1 
		{
			get{return strPostCode1;}
			set{strPostCode1 = value;}
		}
		//This Properties Sets and Gets the Country1
		public string Country1 
		{
			get{return strCountry1;}
			set{strCountry1 = value;}
		}

		//This Properties Sets and Gets the Addr21
		public string Addr21 
		{
			get{return strAddr21;}
			set{strAddr21 = value;}
		}
		//This Properties Sets and Gets the Addr22
		public string Addr22 
		{
			get{return strAddr22;}
			set{strAddr22 = value;}
		}
		//This Properties Sets and Gets the Addr23
		public string Addr23 
		{
			get{return strAddr23;}
			set{strAddr23 = value;}
		}
		//This Properties Sets and Gets the Addr24
		public string Addr24 
		{
			get{return strAddr24;}
			set{strAddr24 = value;}
		}
		//This Properties Sets and Gets the City2
		public string City2 
		{
			get{return strCity2;}
			set{strCity2 = value;}
		}
		//This Properties Sets and Gets the County2
		public string County2 
		{
			get{return strCounty2;}
			set{strCounty2 = value;}
		}
		//This Properties Sets and Gets the PostCode2
		public string PostCode2 
		{
			get{return strPostCode2;}
			set{strPostCode2 = value;}
		}
		//This Properties Sets and Gets the Country2
		public string Country2 
		{
			get{return strCountry2;}
			set{strCountry2 = value;}
		}

		//This Properties Sets and Gets the Addr31
		public string Addr31 
		{
			get{return strAddr31;}
			set{strAddr31 = value;}
		}
		//This Properties Sets and Gets the Addr32
		public string Addr32 
		{
			get{return strAddr32;}
			set{strAddr32 = value;}
		}
		//This Properties Sets and Gets the Addr33
		public string Addr33 
		{
			get{return strAddr33;}
			set{strAddr33 = value;}
		}
		//This Properties Sets and Gets the Addr34
		public string Addr34 
		{
			get{return strAddr34;}
			set{strAddr34 = value;}
		}
		//This Properties Sets and Gets the City3
		public string City3 
		{
			get{return strCity3;}
			set{strCity3 = value;}
		}
		//This Properties Sets and Gets the County3
		public string County3 
		{
			get{return strCounty3;}
			set{strCounty3 = value;}
		}
		//This Properties Sets and Gets the PostCode3
		public string PostCode3 
		{
			get{return strPostCode3;}
			set{strPostCode3 = value;}
		}
		//This Properties Sets and Gets the Country3
		public string Country3 
		{
			get{return strCountry3;}
			set{strCountry3 = value;}
		}

		//This Properties Sets and Gets the Phone1
		public string Phone1 
		{
			get{return strPhone1;}
			set{strPhone1 = value;}
		}
		//This Properties Sets and Gets the Phone2
		public string Phone2 
		{
			get{return strPhone2;}
			set{strPhone2 = value;}
		}
		//This Properties Sets and Gets the Mobile1
		public string Mobile1 
		{
			get{return strMobile1;}
			set{strMobile1 = value;}
		}
		//This Properties Sets and Gets the Mobile2
		public string Mobile2 
		{
			get{return strMobile2;}
			set{strMobile2 = value;}
		}
		//This Properties Sets and Gets the Fax
		public string Fax 
		{
			get{return strFax;}
			set{strFax = value;}
		}
		//This Properties Sets and Gets the Email1
		public string Email1 
		{
			get{return strEmail1;}
			set{strEmail1 = value;}
		}
		//This Properties Sets and Gets the Email2
		public string Email2 
		{
			get{return strEmail2;}
			set{strEmail2 = value;}
		}
		//This Properties Sets and Gets the Web
		public string Web 
		{
			get{return strWeb;}
			set{strWeb = value;}
		}
		//This Properties Sets and Gets the Other1
		public string Other1 
		{
			get{return strOther1;}
			set{strOther1 = value;}
		}
		//This Properties Sets and Gets the Other2
		public string Other2 
		{
			get{return strOther2;}
			set{strOther2 = value;}
		}

		//This Properties Sets and Gets the Error Msg
		public string ErrorMsg
		{
			get{return strErrMsg;}
			set{strErrMsg = value;}
		}

		//This Properties Sets and Gets RefNo Mandatory
		public string RefNoMandatory 
		{
			get{return strRefNoMandatory;}
			set{strRefNoMandatory = value;}
		}
		//This Properties Sets and Gets FileAs Mandatory
		public string FileAsMandatory 
		{
			get{return strFileAsMandatory;}
			set{strFileAsMandatory = value;}
		}

		//This Properties Sets and Gets the Addr11 Mandatory
		public string Addr11Mandatory 
		{
			get{return strAddr11Mandatory;}
			set{strAddr11Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr12 Mandatory
		public string Addr12Mandatory 
		{
			get{return strAddr12Mandatory;}
			set{strAddr12Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr13 Mandatory
		public string Addr13Mandatory 
		{
			get{return strAddr13Mandatory;}
			set{strAddr13Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr14 Mandatory
		public string Addr14Mandatory 
		{
			get{return strAddr14Mandatory;}
			set{strAddr14Mandatory = value;}
		}
		//This Properties Sets and Gets the City1 Mandatory
		public string City1Mandatory 
		{
			get{return strCity1Mandatory;}
			set{strCity1Mandatory = value;}
		}
		//This Properties Sets and Gets the County1 Mandatory
		public string County1Mandatory 
		{
			get{return strCounty1Mandatory;}
			set{strCounty1Mandatory = value;}
		}
		//This Properties Sets and Gets the PostCode1 Mandatory
		public string PostCode1Mandatory 
		{
			get{return strPostCode1Mandatory;}
			set{strPostCode1Mandatory = value;}
		}
		//This Properties Sets and Gets the Country1 Mandatory
		public string Country1Mandatory 
		{
			get{return strCountry1Mandatory;}
			set{strCountry1Mandatory = value;}
		}

		//This Properties Sets and Gets the Addr21 Mandatory
		public string Addr21Mandatory 
		{
			get{return strAddr21Mandatory;}
			set{strAddr21Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr22 Mandatory
		public string Addr22Mandatory 
		{
			get{return strAddr22Mandatory;}
			set{strAddr22Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr23 Mandatory
		public string Addr23Mandatory 
		{
			get{return strAddr23Mandatory;}
			set{strAddr23Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr24 Mandatory
		public string Addr24Mandatory 
		{
			get{return strAddr24Mandatory;}
			set{strAddr24Mandatory = value;}
		}
		//This Properties Sets and Gets the City2 Mandatory
		public string City2Mandatory 
		{
			get{return strCity2Mandatory;}
			set{strCity2Mandatory = value;}
		}
		//This Properties Sets and Gets the County2 Mandatory
		public string County2Mandatory 
		{
			get{return strCounty2Mandatory;}
			set{strCounty2Mandatory = value;}
		}
		//This Properties Sets and Gets the PostCode2 Mandatory
		public string PostCode2Mandatory 
		{
			get{return strPostCode2Mandatory;}
			set{strPostCode2Mandatory = value;}
		}
		//This Properties Sets and Gets the Country2 Mandatory
		public string Country2Mandatory 
		{
			get{return strCountry2Mandatory;}
			set{strCountry2Mandatory = value;}
		}

		//This Properties Sets and Gets the Addr31 Mandatory
		public string Addr31Mandatory 
		{
			get{return strAddr31Mandatory;}
			set{strAddr31Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr32 Mandatory
		public string Addr32Mandatory 
		{
			get{return strAddr32Mandatory;}
			set{strAddr32Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr33 Mandatory
		public string Addr33Mandatory 
		{
			get{return strAddr33Mandatory;}
			set{strAddr33Mandatory = value;}
		}
		//This Properties Sets and Gets the Addr34 Mandatory
		public string Addr34Mandatory 
		{
			get{return strAddr34Mandatory;}
			set{strAddr34Mandatory = value;}
		}
		//This Properties Sets and Gets the City3 Mandatory
		public string City3Mandatory 
		{
			get{return strCity3Mandatory;}
			set{strCity3Mandatory = value;}
		}
		//This Properties Sets and Gets the County3 Mandatory
		public string County3Mandatory 
		{
			get{return strCounty3Mandatory;}
			set{strCounty3Mandatory = value;}
		}
		//This Properties Sets and Gets the PostCode3 Mandatory
		public string PostCode3Mandatory 
		{
			get{return strPostCode3Mandatory;}
			set{strPostCode3Mandatory = value;}
		}
		//This Properties Sets and Gets the Country3 Mandatory
		public string Country3Mandatory 
		{
			get{return strCountry3Mandatory;}
			set{strCountry3Mandatory = value;}
		}

		//This Properties Sets and Gets the Phone1 Mandatory
		public string Phone1Mandatory 
		{
			get{return strPhone1Mandatory;}
			// FetchSupplierMandatoryData fills this from the single PhoneMandatory column.
			// Mobile1Mandatory and Email1Mandatory are filled the same way from MobileMandatory
			// and EmailMandatory.
			set{strPhone1Mandatory = value;}
		}
		//This Properties Sets and Gets the Phone2 Mandatory
		public string Phone2Mandatory 
		{
			get{return strPhone2Mandatory;}
			set{strPhone2Mandatory = value;}
		}
		//This Properties Sets and Gets the Mobile1 Mandatory
		public string Mobile1Mandatory 
		{
			get{return strMobile1Mandatory;}
			set{strMobile1Mandatory = value;}
		}
		//This Properties Sets and Gets the Mobile2 Mandatory
		public string Mobile2Mandatory 
		{
			get{return strMobile2Mandatory;}
			set{strMobile2Mandatory = value;}
		}
		//This Properties Sets and Gets the Fax Mandatory
		public string FaxMandatory 
		{
			get{return strFaxMandatory;}
			set{strFaxMandatory = value;}
		}

		//This Properties Sets and Gets the Email1 Mandatory
		public string Email1Mandatory 
		{
			get{return strEmail1Mandatory;}
			set{strEmail1Mandatory = value;}
		}

		//This Properties Sets and Gets the Email2 Mandatory
		public string Email2Mandatory 
		{
			get{return strEmail2Mandatory;}
			set{strEmail2Mandatory = value;}
		}
		//This Properties Sets and Gets the Web Mandatory
		public string WebMandatory 
		{
			get{return strWebMandatory;}
			set{strWebMandatory = value;}
		}
		//This Properties Sets and Gets the Contact1ID Mandatory
		public string Contact1IDMandatory 
		{
			get{return strContact1IDMandatory;}
			set{strContact1IDMandatory = value;}
		}

		//This Properties Sets and Gets the Position1ID Mandatory
		public string Position1IDMandatory 
		{
			get{return strPosition1IDMandatory;}
			set{strPosition1IDMandatory = value;}
		}

		//This Properties Sets and Gets the Contact2ID Mandatory
		public string Contact2IDMandatory
		{
			get{return strContact2IDMandatory;}
			set{strContact2IDMandatory = value;}
		}
		//This Properties Sets and Gets the Position2ID Mandatory
		public string Position2IDMandatory 
		{
			get{return strPosition2IDMandatory;}
			set{strPosition2IDMandatory = value;}
		}

		//This Properties Sets and Gets the TypeID Mandatory
		public string TypeIDMandatory 
		{
			get{return strTypeIDMandatory;}
			set{strTypeIDMandatory = value;}
		}
		//This Properties Sets and Gets the NominalID Mandatory
		public string NominalIDMandatory 
		{
			get{return strNominalIDMandatory;}
			set{strNominalIDMandatory = value;}
		}
		//This Properties Sets and Gets the VATID Mandatory
		public string VATIDMandatory 
		{
			get{return strVATIDMandatory;}
			set{strVATIDMandatory = value;}
		}
		//This Properties Sets and Gets the CurrencyID Mandatory
		public string CurrencyIDMandatory 
		{
			get{return strCurrencyIDMandatory;}
			set{strCurrencyIDMandatory = value;}
		}
		//This Properties Sets and Gets the CreditTermsID Mandatory
		public string CreditTermsIDMandatory 
		{
			get{return strCreditTermsIDMandatory;}
			set{strCreditTermsIDMandatory = value;}
		}
		//This Properties Sets and Gets the SettlementDays Mandatory
		public string SettlementDaysMandatory 
		{
			get{return strSettlementDaysMandatory;}
			set{strSettlementDaysMandatory = value;}
		}
		//This Properties Sets and Gets the SettlementDisc Mandatory
		public string SettlementDiscMandatory 
		{
			get{return strSettlementDiscMandatory;}
			set{strSettlementDiscMandatory = value;}
		}
		//This Properties Sets and Gets the CreditLimit Mandatory
		public string CreditLimitMandatory 
		{
			get{return strCreditLimitMandatory;}
			set{strCreditLimitMandatory = value;}
		}

		//This Properties Sets and Gets the VATNumber Mandatory
		public string VATNumberMandatory 
		{
			get{return strVATNumberMandatory;}
			set{strVATNumberMandatory = value;}
		}

		//This Properties Sets and Gets the Database Connection
		public SqlConnection Connection
		{
			// Must be set before any database method runs. The methods open and close this
			// connection themselves and close it first when it is not already closed, so a caller
			// that had it open for its own work may find it closed afterwards.
			get{return sqlConn;}
			set{sqlConn = value;}
		}

		public string SkypeId
		{
			get{return strSkypeId;}
			set{strSkypeId = value;}
		}

        public string BankName
        {
            get { return strBankName; }
            set { strBankName = value;}
        }

        public string BranchName
        {
            get { return strBranchName; }
            set { strBranchName = value;}
        }

        public string BankSortCode
        {
            get { return strBankSortCode; }
            set { strBankSortCode = value; }
        }

        public string BankAccountNumber
        {
            get { return strBankAccountNumber; }
            set { strBankAccountNumber = value; }
        }

        public string BIC
        {
            get { return strBIC; }
            set { strBIC = value; }
        }

        public string IBAN
        {
            get { return strIBAN; }
            set { strIBAN = value; }
        }

		/// <summary>
		/// Asks a UserLock object to record a lock for this user on the supplier identified by ID,
		/// under the code SP, and returns Insertlock's result. When that result is false, ErrorMsg
		/// becomes the lock's message followed by the supplier's name. On any exception, ErrorMsg
		/// holds the exception text and the method returns false.
		/// </summary>
		public bool SetLock()
		{
			try
			{
				bool bSuccess = false;
				
				VelroZo.UserLock objLock = new VelroZo.UserLock();
				objLock.Connection = this.Connection;
				objLock.UserID = this.UserID;
				objLock.LockCode = "SP";
				objLock.LockUNO = this.ID;
				
				// The name is looked up before Insertlock so that it can be added to the message.
				// GetSupplierName opens and closes the shared connection and replaces strSQL and
				// sqlComm; this method uses neither afterwards.
				string strName = GetSupplierName(this.ID);

				bSuccess = objLock.Insertlock();
				if(bSuccess == false)
				{
					this.ErrorMsg = objLock.ErrorMsg + "Supplier: " + strName;
				}
				return bSuccess;
			}
			catch (Exception ex)
			{
                ErrorMsg = ex.ToString();
                return false;
			}
		}
		/// <summary>
		/// Fills the UserLock with the same user, the code SP and the supplier ID that SetLock
		/// uses, so UserID and ID must hold the same values for both calls. Returns Releaselock's
		/// result, or false with the exception text in ErrorMsg.
		/// </summary>
		public bool ReleaseLock()
		{
			try
			{
				VelroZo.UserLock objLock = new VelroZo.UserLock();
				objLock.Connection = this.Connection;

				objLock.UserID= this.UserID;
				objLock.LockCode = "SP";
				objLock.LockUNO = this.ID;
				
				return objLock.Releaselock();
			}
			catch (Exception ex)
			{
                ErrorMsg = ex.ToString();
                return false;
			}
		}

		//This is a default constructor
		public Supplier()
		{
			//Initialize all the database fields as default values
			InitDatabaseFields();
		}
		
		/// <summary>
		/// Each parameter helper adds a named, typed SqlParameter and then sets its value by name.
		/// Because parameters are matched by name, InsertData and UpdateData can add them in any
		/// order relative to the column order in the SQL text.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			// Year 1 is the unset sentinel (see dtNull), so a date in year 1 is sent as DBNull and
			// stored as NULL. For example, InitDatabaseFields leaves DateSet at 0001-01-01, which
			// becomes NULL, while a real date passes through unchanged.
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1)?dtValue:Convert.DBNull;
		}

		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));	
			// The value sent is the string as passed. An empty string is sent as an empty string,
			// never as DBNull, so blank text fields are stored as empty rather than NULL.
			objCmd.Parameters[strParameterName].Value = ((strValue.Length > 0)?strValue:"");
		}

		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));	
			// Follows the same rule as AddCharParameter but uses the NText type; it is used for
			// the two Categories fields.
			objCmd.Parameters[strParameterName].Value = ((strValue.Length > 0)?strValue:"");
		}

		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));	
			objCmd.Parameters[strParameterName].Value = iValue;
		}

		/// <summary>
		/// Doubles are sent as SqlDbType.Float, the SQL Server type that maps to a .NET double.
		/// </summary>
		private void AddDblParameter(SqlCommand objCmd, string strParameterName, Double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));	
			objCmd.Parameters[strParameterName].Value = dblValue;
		}

		//This procedure generates a unique ID for the Supplier
		public bool GenerateID()
		{
			// Random.Next excludes its upper bound, so the value lies between 1 and 99999998 and
			// is never 0. The return value reports whether RefID is non-zero.
			int intID = 0;

			Random Rand = new Random();
			intID = Rand.Next(1, 99999999);
			this.RefID = intID;

			if(RefID== 0) return false; else return true;
		}

		private double ConvertString(string strValue)
		{
			strValue.Trim();
			double dReturn = 0;
			if(strValue.Length > 0)
			{
				dReturn = Convert.ToDouble(strValue);
			}
			return dReturn;
		}

		//This Procedure returns all records as a grid 
		public DataTable FetchGridData()
		{
			// Builds a DataTable with one row per supplier for display, joining the name,
			// contacts, first address, type, status, nominal, VAT, currency and credit terms. The
			// left joins keep suppliers whose optional keys match nothing, giving empty text. The
			// inner join on Name drops suppliers that have no Name row. Returns null with ErrorMsg
			// set when a SqlException occurs.
			DataTable dataGrid = new DataTable();
			int iSettlementDays = 0;
			double dRate, dDisc, dBal;
			string strAddress = "";

			// Construct the SQL Query String
			strSQL = "SELECT S.ID, S.RefID, S.NameID, S.Code, S.RefNo, SN.Name, S.FileAs, S.AddrID1, S.TypeID, ";
			strSQL += "NCON1.Name as Contact1, CON1.CPosition as Position1, NCON2.Name as Contact2, CON2.CPosition as Position2, ";
			strSQL += "S.NominalID, S.VATID, S.CurrencyID, S.CreditTermsID, S.SettlementDays, S.SettlementDisc, S.Balance, ";
			strSQL += "S.Phone1, S.Phone2, S.Mobile1, S.Mobile2, S.Fax, S.Email1, S.Email2, S.Web, S.Other1, S.Other2, ";
			strSQL += "A.Addr11, A.Addr12, A.Addr13, A.Addr14, A.City1, A.County1, A.PostCode1, A.Country1, ";
			strSQL += "ST.Description as SupplierType, ";
			strSQL += "SS.Description as StatusDesc, NA.Code as NominalCode, " + " VR.Code as VatCode, VR.Rate as VatRate, S.VATNumber, ";
			strSQL += "CR.Description as Currency, CT.Description as CreditTerms, S.CategoriesDesc, ";
            strSQL += "S.BankName,S.BranchName,S.BankSortCode,S.BankAccountNumber,S.BIC,S.IBAN ";
			strSQL += "FROM Supplier S   ";
			strSQL += "Inner Join Name SN on S.NameID = SN.ID ";
			strSQL += "Left Join Contact CON1 on S.Contact1ID = CON1.ID ";
			strSQL += "Left Join Name NCON1 on CON1.NameID = NCON1.ID ";
			strSQL += "Left Join Contact CON2 on S.Contact2ID = CON2.ID ";
			strSQL += "Left Join Name NCON2 on CON2.NameID = NCON2.ID ";
			strSQL += "Left Join Address A on S.AddrID1 = A.ID ";
			strSQL += "Left Join SupplierType ST on S.TypeID = ST.ID ";
			strSQL += "Left Join SupplierStatus SS on S.StatusID = SS.ID ";
			strSQL += "Left Join NominalAnalysis NA on S.NominalID = NA.ID ";
			strSQL += "Left Join VATRate VR on S.VATID = VR.ID ";
			strSQL += "Left Join Currency CR on S.CurrencyID = CR.ID ";
			strSQL += "Left Join CreditTerms CT on S.CreditTermsID = CT.ID ";

			// GetHideClosedSuppliers runs its own query on the shared connection and replaces
			// sqlComm and objReader, which is why it is called before this method creates its
			// command. Only the exact text Yes hides closed suppliers. The IS NULL test keeps
			// suppliers whose StatusID matches no SupplierStatus row.
			if (GetHideClosedSuppliers() == "Yes")
				strSQL += "WHERE (SS.Description <> 'Closed' OR SS.Description IS NULL)";

			strSQL += "Order By S.CODE";
			
			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);

				// ConnectionState.Closed is 0, so any other state, such as Open left behind by an
				// earlier method, is closed first. Calling Open on a connection that is already
				// open throws InvalidOperationException.
				if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}
				sqlComm.Connection.Open();

				objReader = sqlComm.ExecuteReader();

				// Rows are added by position, so the column order here must match the order of
				// values in the Rows.Add array below. The Address column is built from the four
				// address lines rather than read from a single column.
				dataGrid.Columns.Add("ID", Type.GetType("System.Int32"));
                dataGrid.Columns.Add("RefID", Type.GetType("System.Int32"));
				dataGrid.Columns.Add("AddrID", Type.GetType("System.Int32"));
				dataGrid.Columns.Add("TypeID", Type.GetType("System.Int32"));
				dataGrid.Columns.Add("Code", Type.GetType("System.String"));
				dataGrid.Columns.Add("Name", Type.GetType("System.String"));
				dataGrid.Columns.Add("Address", Type.GetType("System.String"));
				dataGrid.Columns.Add("City1", Type.GetType("System.String"));
				dataGrid.Columns.Add("County1", Type.GetType("System.String"));
				dataGrid.Columns.Add("Phone1", Type.GetType("System.String"));
                dataGrid.Columns.Add("Contact1", Type.GetType("System.String"));
				dataGrid.Columns.Add("FileAs", Type.GetType("System.String"));
				dataGrid.Columns.Add("SupplierType", Type.GetType("System.String"));
				dataGrid.Columns.Add("RefNo", Type.GetType("System.String"));
				dataGrid.Columns.Add("PostCode1", Type.GetType("System.String"));
				dataGrid.Columns.Add("Country1", Type.GetType("System.String"));
				dataGrid.Columns.Add("Phone2", Type.GetType("System.String"));
				dataGrid.Columns.Add("Mobile1", Type.GetType("System.String"));
				dataGrid.Columns.Add("Mobile2", Type.GetType("System.String"));
				dataGrid.Columns.Add("Fax", Type.GetType("System.String"));
				dataGrid.Columns.Add("Email1", Type.GetType("System.String"));
				dataGrid.Columns.Add("Email2", Type.GetType("System.String"));
				dataGrid.Columns.Add("Web", Type.GetType("System.String"));
				dataGrid.Columns.Add("Other1", Type.GetType("System.String"));
				dataGrid.Columns.Add("Other2", Type.GetType("System.String"));
                dataGrid.Columns.Add("Position1", Type.GetType("System.String"));
                dataGrid.Columns.Add("Contact2", Type.GetType("System.String"));
                dataGrid.Columns.Add("Position2", Type.GetType("System.String"));
                dataGrid.Columns.Add("NominalCode", Type.GetType("System.String"));
                dataGrid.Columns.Add("VATCode", Type.GetType("System.String"));
                dataGrid.Columns.Add("VATRate", Type.GetType("System.Double"));
                dataGrid.Columns.Add("Currency", Type.GetType("System.String"));
                dataGrid.Columns.Add("CreditTerms", Type.GetType("System.String"));
                dataGrid.Columns.Add("SettlementDays", Type.GetType("System.Int32"));
                dataGrid.Columns.Add("SettlementDisc", Type.GetType("System.Double"));
                dataGrid.Columns.Add("Balance", Type.GetType("System.Double"));
				dataGrid.Columns.Add("StatusDesc", Type.GetType("System.String"));
				dataGrid.Columns.Add("VATNumber", Type.GetType("System.String"));
				dataGrid.Columns.Add("CategoriesDesc", Type.GetType("System.String"));
				dataGrid.Columns.Add("NameID", Type.GetType("System.Int32"));
                dataGrid.Columns.Add("BankName", Type.GetType("System.String"));
                dataGrid.Columns.Add("BranchName", Type.GetType("System.String"));
                dataGrid.Columns.Add("BankSortCode", Type.GetType("System.String"));
                dataGrid.Columns.Add("BankAccountNumber", Type.GetType("System.String"));
                dataGrid.Columns.Add("BIC", Type.GetType("System.String"));
                dataGrid.Columns.Add("IBAN", Type.GetType("System.String"));

				// Numeric columns go through ConvertString, or for SettlementDays an IsDBNull
				// check, so NULLs from the left joins become 0 instead of throwing.
				while(objReader.Read())
				{
					dRate = ConvertString(objReader["VATRate"].ToString());
					dDisc = ConvertString(objReader["SettlementDisc"].ToString());
					dBal = ConvertString(objReader["Balance"].ToString());
					if(!objReader.IsDBNull(objReader.GetOrdinal("SettlementDays")))
					{
						iSettlementDays = Convert.ToInt32(objReader["SettlementDays"].ToString());
					}
					else
					{
						iSettlementDays = 0;
					}
					// Joins the address lines with single spaces, trimming as it goes. For
					// example, Addr11 '1 High St', Addr12 '', Addr13 'Northside' and Addr14 ''
					// first give '1 High St ', trimmed to '1 High St'. That becomes '1 High St
					// Northside ', which the final Trim in the row array reduces to '1 High St
					// Northside'.
					strAddress = objReader["Addr11"].ToString().Trim() + " " + objReader["Addr12"].ToString().Trim();
					strAddress = strAddress.Trim() + " " + objReader["Addr13"].ToString().Trim() + " " + objReader["Addr14"].ToString().Trim();
					// This assigns the instance field, as does the status read below, so after the
					// loop AddrID1 and StatusDesc hold the last row's values. A NULL AddrID1 reads
					// as empty text and gives 0.
					if(objReader["AddrID1"].ToString().Length > 0)intAddrID1 = Convert.ToInt32(objReader["AddrID1"].ToString()); else intAddrID1 = 0;
					// If the column lookup throws, the row shows Active. An empty description from
					// an unmatched status also becomes Active in the test below.
					try
					{
						strStatusDesc = objReader["StatusDesc"].ToString().Trim();
					}
					catch
					{
						strStatusDesc = "Active";
					}
					if(strStatusDesc == "")
						strStatusDesc = "Active";

					// ID, RefID, TypeID and NameID are converted without an empty check, so each
					// needs a non-NULL value. Convert.ToInt32 on '' throws FormatException, which
					// the SqlException handler below does not catch. The Balance value comes from
					// the Supplier table's Balance column, for which this class has no property.
					dataGrid.Rows.Add(new object[]
					{Convert.ToInt32(objReader["ID"].ToString()),
                    Convert.ToInt32(objReader["RefID"].ToString()),
					intAddrID1,
					Convert.ToInt32(objReader["TypeID"].ToString()),
					objReader["Code"].ToString(),
					objReader["Name"].ToString(),
					strAddress.Trim(),
					objReader["City1"].ToString(),
					objReader["County1"].ToString(),
					objReader["Phone1"].ToString(),
                    objReader["Contact1"].ToString(),
					objReader["FileAs"].ToString(),
					objReader["SupplierType"].ToString(),
					objReader["RefNo"].ToString(),
					objReader["PostCode1"].ToString(),
					objReader["Country1"].ToString(),
					objReader["Phone2"].ToString(),
					objReader["Mobile1"].ToString(),
					objReader["Mobile2"].ToString(),
					objReader["Fax"].ToString(),
					objReader["EMail1"].ToString(),
					objReader["EMail2"].ToString(),
					objReader["Web"].ToString(),
					objReader["Other1"].ToString(),
					objReader["Other2"].ToString(),
					objReader["Position1"].ToString(),
					objReader["Contact2"].ToString(),
					objReader["Position2"].ToString(),
					objReader["NominalCode"].ToString(),
					objReader["VATCode"].ToString(),
					dRate,
					objReader["Currency"].ToString(),
					objReader["CreditTerms"].ToString(),
					iSettlementDays,
					dDisc,
					dBal,
					strStatusDesc,
					objReader["VATNumber"].ToString(),
					objReader["CategoriesDesc"].ToString(),
					Convert.ToInt32(objReader["NameID"].ToString()),
                    Convert.ToString(objReader["BankName"]).Trim(),
                    Convert.ToString(objReader["BranchName"]).Trim(),
                    Convert.ToString(objReader["BankSortCode"]).Trim(),
                    Convert.ToString(objReader["BankAccountNumber"]).Trim(),
                    Convert.ToString(objReader["BIC"]).Trim(),
                    Convert.ToString(objReader["IBAN"]).Trim()});
				}
				// The reader is closed before the connection, and closing the connection here
				// leaves it Closed for the next call.
				objReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				return dataGrid;
			}
			catch(SqlException errsql)
			{
				// On a SQL error, the caller gets null rather than a partly filled table, and
				// ErrorMsg holds the message.
				ErrorMsg = errsql.Message.ToString();
				sqlConn.Close();
				sqlComm.Dispose();
				return null;
			}
		}

		/// <summary>
		/// Reads the HideClosedSuppliers setting as text. The loop keeps the value from the last
		/// row read, and the result is '' when Settings has no rows. A failed column read inside
		/// the loop is ignored and leaves the earlier value. An exception from the query itself
		/// propagates to FetchGridData's caller, because FetchGridData calls this method before its
		/// try block.
		/// </summary>
		private string GetHideClosedSuppliers()
		{
			string strReturn = "";

			string strSQLNew = "SELECT HideClosedSuppliers from Settings";
			sqlComm = new SqlCommand(strSQLNew, sqlConn);

			if(sqlComm.Connection.State != 0)
			{
				sqlComm.Connection.Close();
			}

			sqlComm.Connection.Open();
			objReader = sqlComm.ExecuteReader();
			while (objReader.Read())
			{
				try
				{
					strReturn = objReader["HideClosedSuppliers"].ToString();
				}
				catch
				{}
			}
			objReader.Close();
			sqlComm.Connection.Close();
			sqlComm.Dispose();

			return strReturn;
		}

		//This procedure fetches all the required data of a particular Supplier using ID
		public bool FetchData()
		{
			// Clears the data fields first, so columns that read back as NULL keep defaults rather
			// than values from a previously loaded supplier. Returns true when the row is found.
			// Returns false when no row matches, or when a SqlException occurs, in which case
			// ErrorMsg is set.
			InitDatabaseFields();

			strSQL = "SELECT S.ID, S.RefID, S.Code, S.NameID, SN.Name, S.RefNo, ";
			strSQL += "S.FileAs, S.AddrID1, S.AddrID2, S.AddrID3, S.TypeID, ";
			strSQL += "S.Contact1ID,NCON1.ID as Contact1NameID, NCON1.Name as Contact1, S.Contact1AddrID, CON1.CPosition as Position1, ";
			strSQL += "S.Contact2ID, NCON2.ID as Contact2NameID,NCON2.Name as Contact2, S.Contact2AddrID, CON2.CPosition as Position2, ";
			strSQL += "S.NominalID, S.VATID, S.CostLastYear, S.CurrencyID, S.CreditTermsID, ";
			strSQL += "S.SettlementDays, S.SettlementDisc, S.CreditLimit, S.Categories, S.CategoriesDesc, ";
			strSQL += "ST.Description as SupplierType, ";
			strSQL += "S.Phone1, S.Phone2, S.Mobile1, S.Mobile2, S.Fax, S.Email1, S.Email2, S.Web, S.Other1, S.Other2, ";
			strSQL += "A.Addr11, A.Addr12, A.Addr13, A.City1, A.County1, A.PostCode1, A.Country1, ";
			strSQL += "NA.Code NominalCode, VR.Code VatCode, VR.Rate VatRate, S.VATNumber, S.StatusID, ";
			strSQL += "SS.Description as StatusDesc, S.SetByID, S.DateSet, S.Reason, S.SendMail, CR.Description Currency, CT.Description CreditTerms,S.SkypeId,";
			strSQL += "S.BankName,S.BranchName,S.BankSortCode,S.BankAccountNumber,S.BIC,S.IBAN ";
			strSQL += "FROM Supplier S ";
			strSQL += "Inner Join Name SN on S.NameID = SN.ID ";
			strSQL += "Left Join Contact CON1 on S.Contact1ID = CON1.ID ";
			strSQL += "Left Join Name NCON1 on CON1.NameID = NCON1.ID ";
			strSQL += "Left Join Contact CON2 on S.Contact2ID = CON2.ID ";
			strSQL += "Left Join Name NCON2 on CON2.NameID = NCON2.ID ";
			strSQL += "Left Join SupplierType ST on S.TypeID = ST.ID ";
			strSQL += "Left Join Address A on S.AddrID1 = A.ID ";
			strSQL += "Left Join NominalAnalysis NA on S.NominalID = NA.ID ";
			strSQL += "Left Join VATRate VR on S.VATID = VR.ID ";
			strSQL += "Left Join SupplierStatus SS on S.StatusID = SS.ID ";
			strSQL += "Left Join Currency CR on S.CurrencyID = CR.ID ";
			strSQL += "Left Join CreditTerms CT on S.CreditTermsID = CT.ID ";
			// Only the first address is joined, so FetchData fills Addr11 to Addr13 and the first
			// city, county, post code and country. AddrID2 and AddrID3 are loaded as keys only.
			strSQL += "Where S.ID = @ID ";
			try
			{
				//declare a new SQL Command object
				sqlComm = new SqlCommand(strSQL, sqlConn);

				if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}
				// The ID is passed as a typed parameter rather than placed in the SQL text.
				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = ID;

				sqlComm.Connection.Open();
				objReader = sqlComm.ExecuteReader();
				// Only the first row is read, and the query filters on S.ID.
				if (objReader.Read())
				{
					ID = Int32.Parse(objReader["ID"].ToString());
					// DBNull.ToString() gives an empty string, so each Length > 0 test skips NULL
					// columns and keeps the reset value. For example, a supplier with no second
					// contact has a NULL Contact2ID, which stays 0 instead of making Int32.Parse
					// throw.
					if(objReader["RefID"].ToString().Length > 0)
					{
						RefID = Int32.Parse(objReader["RefID"].ToString());
					}
					if(objReader["NameID"].ToString().Length > 0)
					{
						NameID = Int32.Parse(objReader["NameID"].ToString());
					}

					Code = objReader["Code"].ToString();
					Name = objReader["Name"].ToString();
					RefNo = objReader["RefNo"].ToString();
					Addr11 = objReader["Addr11"].ToString();
					Addr12 = objReader["Addr12"].ToString();
					Addr13 = objReader["Addr13"].ToString();
					Email1 = objReader["EMail1"].ToString();
					Email2 = objReader["EMail2"].ToString();
					Fax = objReader["Fax"].ToString();
					Web = objReader["Web"].ToString();

					City1 = objReader["City1"].ToString();
					County1 = objReader["County1"].ToString();
					PostCode1 = objReader["PostCode1"].ToString();
					Country1 = objReader["Country1"].ToString();
					Phone1 = objReader["Phone1"].ToString();
					SkypeId = objReader["SkypeId"].ToString();

                    // Convert.ToString returns '' for DBNull, so NULL bank details come back
                    // empty. Unlike FetchGridData, this method does not trim them.
                    BankName = Convert.ToString(objReader["BankName"]);
                    BranchName = Convert.ToString(objReader["BranchName"]);
                    BankSortCode = Convert.ToString(objReader["BankSortCode"]);
                    BankAccountNumber = Convert.ToString(objReader["BankAccountNumber"]);
                    BIC = Convert.ToString(objReader["BIC"]);
                    IBAN = Convert.ToString(objReader["IBAN"]);

					if(objReader["Contact1ID"].ToString().Length > 0)
					{
						Contact1ID = Int32.Parse(objReader["Contact1ID"].ToString());
					}

					Contact1 = objReader["Contact1"].ToString();

					if(objReader["Contact1AddrID"].ToString().Length > 0)
					{
						Contact1AddrID = Int32.Parse(objReader["Contact1AddrID"].ToString());
					}

					Position1 = objReader["Position1"].ToString();
					if(objReader["TypeID"].ToString().Length > 0)
					{
						TypeID = Int32.Parse(objReader["TypeID"].ToString());
					}

					FileAs = objReader["FileAs"].ToString();
					Phone1 = objReader["Phone1"].ToString();
					Phone2 = objReader["Phone2"].ToString();
					Mobile1 = objReader["Mobile1"].ToString();
					Mobile2 = objReader["Mobile2"].ToString();
					Fax = objReader["Fax"].ToString();
					Email1 = objReader["Email1"].ToString();
					Email2 = objReader["Email2"].ToString();
					Web = objReader["Web"].ToString();
					Other1 = objReader["Other1"].ToString();
					Other2 = objReader["Other2"].ToString();

					if(objReader["AddrID1"].ToString().Length > 0)
					{
						AddrID1 = Int32.Parse(objReader["AddrID1"].ToString());
					}

					if(objReader["AddrID2"].ToString().Length > 0)
					{
						AddrID2 = Int32.Parse(objReader["AddrID2"].ToString());
					}

					if(objReader["AddrID3"].ToString().Length > 0)
					{
						AddrID3 = Int32.Parse(objReader["AddrID3"].ToString());
					}

					if(objReader["Contact2ID"].ToString().Length > 0)
					{
						Contact2ID = Int32.Parse(objReader["Contact2ID"].ToString());
					}

					Contact2 = objReader["Contact2"].ToString();

					if(objReader["Contact2AddrID"].ToString().Length > 0)
					{
						Contact2AddrID = Int32.Parse(objReader["Contact2AddrID"].ToString());
					}

					Position2 = objReader["Position2"].ToString();
					if(objReader["NominalID"].ToString().Length > 0)
					{
						NominalID = Int32.Parse(objReader["NominalID"].ToString());
					}

					if(objReader["VATID"].ToString().Length > 0)
					{
						VATID = Int32.Parse(objReader["VATID"].ToString());
					}

					VATCode = objReader["VATCode"].ToString();
					if(objReader["VATRate"].ToString().Length > 0)
					{
						VATRate = Convert.ToDouble(objReader["VATRate"].ToString());
					}

					VATNumber = objReader["VATNumber"].ToString();

					if(objReader["CurrencyID"].ToString().Length > 0)
					{
						CurrencyID = Int32.Parse(objReader["CurrencyID"].ToString());
					}

					if(objReader["CreditTermsID"].ToString().Length > 0)
					{
						CreditTermsID = Int32.Parse(objReader["CreditTermsID"].ToString());
					}

					if(objReader["SettlementDays"].ToString().Length > 0)
					{
						SettlementDays = Int32.Parse(objReader["SettlementDays"].ToString());
					}

					if(objReader["SettlementDisc"].ToString().Length > 0)
					{
						SettlementDisc = Convert.ToDouble(objReader["SettlementDisc"].ToString());
					}

					if(objReader["CreditLimit"].ToString().Length > 0)
					{
						CreditLimit = Convert.ToDouble(objReader["CreditLimit"].ToString());
					}

					if(objReader["CostLastYear"].ToString().Length > 0)
					{
						CostLastYear = Convert.ToDouble(objReader["CostLastYear"].ToString());
					}

					if(objReader["StatusID"].ToString().Length > 0)
					{
						StatusID = Int32.Parse(objReader["StatusID"].ToString());
					}

					StatusDesc = objReader["StatusDesc"].ToString();

					Reason = objReader["Reason"].ToString();
					SendMail = objReader["SendMail"].ToString();
					if(objReader["SetByID"].ToString().Length > 0)
					{
						SetByID = Int32.Parse(objReader["SetByID"].ToString());
					}
					// DateSet is converted from its text form. A NULL keeps the year-1 value from
					// the reset, which AddDateParameter turns back into NULL if the record is
					// saved again.
					if(objReader["DateSet"].ToString().Length > 0)
					{
						DateSet = Convert.ToDateTime(objReader["DateSet"].ToString());
					}
					Categories = objReader["Categories"].ToString();
					CategoriesDesc = objReader["CategoriesDesc"].ToString();

					if(objReader["Contact1NameID"].ToString().Length > 0)
					{
						Contact1NameID = Int32.Parse(objReader["Contact1NameID"].ToString());
					}

					if(objReader["Contact2NameID"].ToString().Length > 0)
					{
						Contact2NameID = Int32.Parse(objReader["Contact2NameID"].ToString());
					}

					// A stored StatusID of 0 is shown as status 1, Active. A NULL StatusID already
					// keeps the reset value 1.
					if(this.intStatusID == 0)
					{
						this.intStatusID = 1;
						this.strStatusDesc = "Active";
					}

					// On success, the reader is closed and the command disposed, but the
					// connection stays open; the next method that checks the state closes it
					// before reopening.
					objReader.Close();
					sqlComm.Dispose();
					return true;
				}
				// When no row matches, the method returns false without touching ErrorMsg.
				sqlComm.Dispose();
				return false;
			}
			catch (SqlException errsql)
			{
				// Only SqlException is handled here, so a parse failure in the reads above
				// propagates to the caller.
				ErrorMsg = errsql.Message.ToString();
				sqlComm.Dispose();
				return false;
			}
			finally
			{
			}
		}

		//This procedure fetches the data related to the SupplierDefault file 
		public bool FetchSupplierDefaultData()
		{
			// Loads default values for a new supplier from the SupplierMandatory table into this
			// object's fields, after clearing them. The query has no WHERE clause, and only the
			// first row returned is read. Returns false when the table is empty or a SqlException
			// occurs.
			InitDatabaseFields();

			strSQL = "SELECT S.RefNo, S.FileAs, S.NominalID, S.VATID, S.VATNumber, S.TypeID, S.Contact1ID, S.Position1ID, S.Contact2ID, S.Position2ID, ";
			strSQL += "S.CurrencyID, S.CreditTermsID, S.SettlementDays, S.SettlementDisc, S.CreditLimit, ";
			strSQL += "S.Addr11, S.Addr12, S.Addr13, S.Addr14, S.City1, S.County1, S.PostCode1, S.Country1, ";
			strSQL += "S.Addr21, S.Addr22, S.Addr23, S.Addr24, S.City2, S.County2, S.PostCode2, S.Country2, ";
			strSQL += "S.Addr31, S.Addr32, S.Addr33, S.Addr34, S.City3, S.County3, S.PostCode3, S.Country3, ";
			strSQL += "S.Phone, S.Mobile, S.Fax, S.Email, S.Web, ";
			strSQL += "NA.Code As NominalCode, VR.Code As VatCode, VR.Rate As VatRate, ";
			strSQL += "CR.Description As Currency, CT.Description As CreditTerms, ";
			strSQL += "N1.Name As Contact1, N2.Name As Contact2, ";
			strSQL += "P1.Description As Position1, P2.Description As Position2 ";
			// Here Contact1ID and Contact2ID are joined straight to the Name table, and
			// Position1ID and Position2ID to Position. This gives text values for Contact1,
			// Contact2, Position1 and Position2.
			strSQL += "FROM SupplierMandatory S   ";
			strSQL += "Left Join NominalAnalysis NA on S.NominalID = NA.ID ";
			strSQL += "Left Join VATRate VR on S.VATID = VR.ID ";
			strSQL += "Left Join Currency CR on S.CurrencyID = CR.ID ";
			strSQL += "Left Join CreditTerms CT on S.CreditTermsID = CT.ID ";
			strSQL += "Left Join Name N1 on S.Contact1ID = N1.ID ";
			strSQL += "Left Join Name N2 on S.Contact2ID = N2.ID ";
			strSQL += "Left Join Position P1 on S.Position1ID = P1.ID ";
			strSQL += "Left Join Position P2 on S.Position2ID = P2.ID ";
			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);

				if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = ID;

				sqlComm.Connection.Open();
				objReader = sqlComm.ExecuteReader();
				// All three address blocks are filled from this row, whereas FetchData reads only
				// the first.
				if (objReader.Read())
				{
					RefNo = objReader["RefNo"].ToString();
					FileAs = objReader["FileAs"].ToString();
					Addr11 = objReader["Addr11"].ToString();
					Addr12 = objReader["Addr12"].ToString();
					Addr13 = objReader["Addr13"].ToString();
					Addr14 = objReader["Addr14"].ToString();
					PostCode1 = objReader["PostCode1"].ToString();
					City1 = objReader["City1"].ToString();
					County1 = objReader["County1"].ToString();
					Country1 =  objReader["Country1"].ToString();
					
					Addr21 = objReader["Addr21"].ToString();
					Addr22 = objReader["Addr22"].ToString();
					Addr23 = objReader["Addr23"].ToString();
					Addr24 = objReader["Addr24"].ToString();
					PostCode2 = objReader["PostCode2"].ToString();
					City2 = objReader["City2"].ToString();
					County2 = objReader["County2"].ToString();
					Country2 =  objReader["Country2"].ToString();

					Addr31 = objReader["Addr31"].ToString();
					Addr32 = objReader["Addr32"].ToString();
					Addr33 = objReader["Addr33"].ToString();
					Addr34 = objReader["Addr34"].ToString();
					PostCode3 = objReader["PostCode3"].ToString();
					City3 = objReader["City3"].ToString();
					County3 = objReader["County3"].ToString();
					Country3 =  objReader["Country3"].ToString();

					// The defaults row holds a single Email, Phone and Mobile, which go into
					// Email1, Phone1 and Mobile1. The second e-mail, phone and mobile stay blank
					// from the reset.
					Email1 = objReader["EMail"].ToString();
					Fax = objReader["Fax"].ToString();
					Web = objReader["Web"].ToString();

					Phone1 = objReader["Phone"].ToString();
					Mobile1 = objReader["Mobile"].ToString();
					Contact1 = objReader["Contact1"].ToString();
					Contact2 = objReader["Contact2"].ToString();

					Position1 = objReader["Position1"].ToString();
					Position2 = objReader["Position2"].ToString();

					// The same empty-text guard as in FetchData keeps NULL keys and amounts at 0.
					if(objReader["TypeID"].ToString().Length > 0)
					{
						TypeID = int.Parse(objReader["TypeID"].ToString());
					}
					if(objReader["NominalID"].ToString().Length > 0)
					{
						NominalID = int.Parse(objReader["NominalID"].ToString());
					}

					if(objReader["VATID"].ToString().Length > 0)
					{
						VATID = int.Parse(objReader["VATID"].ToString());
					}

					VATCode = objReader["VATCode"].ToString();
					if(objReader["VATRate"].ToString().Length > 0)
					{
						VATRate = Convert.ToDouble(objReader["VATRate"].ToString());
					}

					if(objReader["CurrencyID"].ToString().Length > 0)
					{
						CurrencyID = int.Parse(objReader["CurrencyID"].ToString());
					}

					if(objReader["CreditTermsID"].ToString().Length > 0)
					{
						CreditTermsID = int.Parse(objReader["CreditTermsID"].ToString());
					}

					if(objReader["SettlementDays"].ToString().Length > 0)
					{
						SettlementDays = int.Parse(objReader["SettlementDays"].ToString());
					}

					if(objReader["SettlementDisc"].ToString().Length > 0)
					{
						SettlementDisc = Convert.ToDouble(objReader["SettlementDisc"].ToString());
					}

					if(objReader["CreditLimit"].ToString().Length > 0)
					{
						CreditLimit = Convert.ToDouble(objReader["CreditLimit"].ToString());
					}

					VATNumber = objReader["VATNumber"].ToString();

					objReader.Close();
					sqlComm.Dispose();
					return true;
				}
				sqlComm.Dispose();
				return false;
			}
			catch (SqlException errsql)
			{
				ErrorMsg = errsql.Message.ToString();
				sqlComm.Dispose();
				return false;
			}
			finally
			{
			}
		}

		//This procedure fetches the data related to the SupplierMandatory file 
		public bool FetchSupplierMandatoryData()
		{
			// Loads the mandatory-field flags from the first row of SupplierMandatory. Returns
			// true both when a row is read and when the table is empty, in which case every flag
			// stays No from InitMandatoryVariables. Returns false only on SqlException.
			InitMandatoryVariables();

			strSQL = "SELECT RefNoMandatory,FileAsMandatory, NominalIDMandatory, VATIDMandatory, ";
			strSQL += "CurrencyIDMandatory, CreditTermsIDMandatory, SettlementDaysMandatory,";
			strSQL += "SettlementDiscMandatory, CreditLimitMandatory, TypeIDMandatory, ";
			strSQL += "Contact1IDMandatory, Position1IDMandatory, Contact2IDMandatory, Position2IDMandatory, ";
			strSQL += "Addr11Mandatory, Addr12Mandatory, Addr13Mandatory, Addr14Mandatory,";
			strSQL += "City1Mandatory, County1Mandatory, PostCode1Mandatory, Country1Mandatory,";
			strSQL += "Addr21Mandatory, Addr22Mandatory, Addr23Mandatory, Addr24Mandatory,";
			strSQL += "City2Mandatory, County2Mandatory, PostCode2Mandatory, Country2Mandatory,";
			strSQL += "Addr31Mandatory, Addr32Mandatory, Addr33Mandatory, Addr34Mandatory,";
			strSQL += "City3Mandatory, County3Mandatory, PostCode3Mandatory, Country3Mandatory,";
			strSQL += "PhoneMandatory, MobileMandatory, FaxMandatory, EmailMandatory, WebMandatory,";
			strSQL += "NominalIDMandatory, VatIDMandatory, CurrencyIDMandatory, CreditTermsIDMandatory, VATNumberMandatory ";
			strSQL += "FROM SupplierMandatory ";
			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}
				sqlComm.Connection.Open();

				// This local reader hides the objReader field, so this method leaves the shared
				// field unchanged.
				SqlDataReader objReader = sqlComm.ExecuteReader();
				if (objReader.Read())
				{
					// The reference, file-as, address, phone, mobile, fax, e-mail and web flags
					// are replaced only when the column text is non-empty, so a NULL keeps No. The
					// contact, position, type, nominal, VAT, currency, credit-terms, settlement,
					// credit-limit and VAT-number flags further down are copied as they are, so a
					// NULL there becomes ''.
					if(objReader["RefNoMandatory"].ToString().Length > 0)
					{
						RefNoMandatory = objReader["RefNoMandatory"].ToString();
					}

					if(objReader["FileAsMandatory"].ToString().Length > 0)
					{
						FileAsMandatory = objReader["FileAsMandatory"].ToString();
					}

					if(objReader["Addr11Mandatory"].ToString().Length > 0)
					{
						Addr11Mandatory = objReader["Addr11Mandatory"].ToString();
					}
					if(objReader["Addr12Mandatory"].ToString().Length > 0)
					{
						Addr12Mandatory = objReader["Addr12Mandatory"].ToString();
					}
					if(objReader["Addr13Mandatory"].ToString().Length > 0)
					{
						Addr13Mandatory = objReader["Addr13Mandatory"].ToString();
					}
					if(objReader["Addr14Mandatory"].ToString().Length > 0)
					{
						Addr14Mandatory = objReader["Addr14Mandatory"].ToString();
					}
					if(objReader["City1Mandatory"].ToString().Length > 0)
					{
						City1Mandatory = objReader["City1Mandatory"].ToString();
					}

					if(objReader["County1Mandatory"].ToString().Length > 0)
					{
						County1Mandatory = objReader["County1Mandatory"].ToString();
					}

					if(objReader["Country1Mandatory"].ToString().Length > 0)
					{
						Country1Mandatory = objReader["Country1Mandatory"].ToString();
					}
					if(objReader["PostCode1Mandatory"].ToString().Length > 0)
					{
						PostCode1Mandatory = objReader["PostCode1Mandatory"].ToString();
					}

					if(objReader["Addr21Mandatory"].ToString().Length > 0)
					{
						Addr21Mandatory = objReader["Addr21Mandatory"].ToString();
					}
					if(objReader["Addr22Mandatory"].ToString().Length > 0)
					{
						Addr22Mandatory = objReader["Addr22Mandatory"].ToString();
					}
					if(objReader["Addr23Mandatory"].ToString().Length > 0)
					{
						Addr23Mandatory = objReader["Addr23Mandatory"].ToString();
					}
					if(objReader["Addr24Mandatory"].ToString().Length > 0)
					{
						Addr24Mandatory = objReader["Addr24Mandatory"].ToString();
					}
					if(objReader["City2Mandatory"].ToString().Length > 0)
					{
						City2Mandatory = objReader["City2Mandatory"].ToString();
					}

					if(objReader["County2Mandatory"].ToString().Length > 0)
					{
						County2Mandatory = objReader["County2Mandatory"].ToString();
					}

					if(objReader["Country2Mandatory"].ToString().Length > 0)
					{
						Country2Mandatory = objReader["Country2Mandatory"].ToString();
					}
					if(objReader["PostCode2Mandatory"].ToString().Length > 0)
					{
						PostCode2Mandatory = objReader["PostCode2Mandatory"].ToString();
					}

					if(objReader["Addr31Mandatory"].ToString().Length > 0)
					{
						Addr31Mandatory = objReader["Addr31Mandatory"].ToString();
					}
					if(objReader["Addr32Mandatory"].ToString().Length > 0)
					{
						Addr32Mandatory = objReader["Addr32Mandatory"].ToString();
					}
					if(objReader["Addr33Mandatory"].ToString().Length > 0)
					{
						Addr33Mandatory = objReader["Addr33Mandatory"].ToString();
					}
					if(objReader["Addr34Mandatory"].ToString().Length > 0)
					{
						Addr34Mandatory = objReader["Addr34Mandatory"].ToString();
					}
					if(objReader["City3Mandatory"].ToString().Length > 0)
					{
						City3Mandatory = objReader["City3Mandatory"].ToString();
					}

					if(objReader["County3Mandatory"].ToString().Length > 0)
					{
						County3Mandatory = objReader["County3Mandatory"].ToString();
					}

					if(objReader["Country3Mandatory"].ToString().Length > 0)
					{
						Country3Mandatory = objReader["Country3Mandatory"].ToString();
					}
					if(objReader["PostCode3Mandatory"].ToString().Length > 0)
					{
						PostCode3Mandatory = objReader["PostCode3Mandatory"].ToString();
					}

					// The table has a single Phone, Mobile and Email flag, which set
					// Phone1Mandatory, Mobile1Mandatory and Email1Mandatory. Phone2, Mobile2 and
					// Email2 keep No.
					if(objReader["PhoneMandatory"].ToString().Length > 0)
					{
						Phone1Mandatory = objReader["PhoneMandatory"].ToString();
					}

					if(objReader["MobileMandatory"].ToString().Length > 0)
					{
						Mobile1Mandatory = objReader["MobileMandatory"].ToString();
					}

					if(objReader["FaxMandatory"].ToString().Length > 0)
					{
						FaxMandatory = objReader["FaxMandatory"].ToString();
					}

					if(objReader["EmailMandatory"].ToString().Length > 0)
					{
						Email1Mandatory = objReader["EMailMandatory"].ToString();
					}

					if(objReader["WebMandatory"].ToString().Length > 0)
					{
						WebMandatory = objReader["WebMandatory"].ToString();
					}

					Contact1IDMandatory = objReader["Contact1IDMandatory"].ToString();
					Contact2IDMandatory = objReader["Contact2IDMandatory"].ToString();
					Position1IDMandatory = objReader["Position1IDMandatory"].ToString();
					Position2IDMandatory = objReader["Position2IDMandatory"].ToString();
					TypeIDMandatory = objReader["TypeIDMandatory"].ToString();
					NominalIDMandatory = objReader["NominalIDMandatory"].ToString();
					VATIDMandatory = objReader["VATIDMandatory"].ToString();
					CurrencyIDMandatory = objReader["CurrencyIDMandatory"].ToString();
					CreditTermsIDMandatory = objReader["CreditTermsIDMandatory"].ToString();
					SettlementDaysMandatory = objReader["SettlementDaysMandatory"].ToString();
					SettlementDiscMandatory = objReader["SettlementDiscMandatory"].ToString();
					CreditLimitMandatory = objReader["CreditLimitMandatory"].ToString();
					VATNumberMandatory = objReader["VATNumberMandatory"].ToString();

					objReader.Close();
					sqlComm.Dispose();
				}
				else
				{
					sqlComm.Dispose();
				}
				return true;
			}
			catch (SqlException errsql)
			{
				ErrorMsg = errsql.Message.ToString();
				sqlComm.Dispose();
				return false;
			}
		}

		//This procedure returns a Supplier ID for a given Unique number
		private int GetID(int intRefnID)
		{
			//local variables
			int intDefaultID = 0;
			
			// Returns the identity ID of the supplier whose RefID equals the argument, or 0 when
			// none matches. It neither opens nor closes the connection, so the connection must
			// already be open when this is called.
			strSQL = "SELECT ID from Supplier Where RefID = @RefID";
			sqlComm = new SqlCommand(strSQL, sqlConn);
			AddIntParameter(sqlComm, "@RefID", intRefnID);

			objReader = sqlComm.ExecuteReader();
			if (objReader.Read())
			{
				intDefaultID = Convert.ToInt32(objReader["ID"].ToString());
			}
			objReader.Close();
			sqlComm.Dispose();
			return intDefaultID;
		}

		#region "insert/update/delete/getdata procedures"

		//This procedure inserts a record for a new Supplier
		public bool InsertData()
		{
			// Inserts this object as a new Supplier row and sets ID from the new identity value.
			// The steps are: a new RefID from GenerateID, a freshly opened connection, one
			// transaction, a single batch of INSERT followed by SELECT @@IDENTITY, then commit. On
			// SqlException, it rolls back, closes the connection, sets ErrorMsg and returns false.
			SqlDataReader objReader = null;
			try
			{
				// A new random RefID is drawn for every insert, replacing any RefID the caller
				// set.
				this.GenerateID();		//Generate the ID

				// Closing first avoids InvalidOperationException from opening a connection that is
				// already open, and gives the transaction a freshly opened connection.
				if(sqlConn.State == ConnectionState.Open)sqlConn.Close();
				sqlConn.Open();

				//Instantiate the SQLTransaction
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;
				// Status 0 is saved as 1. Only the status key is written to Supplier, not its
				// description.
				if(this.intStatusID == 0)	this.intStatusID = 1;
				//Construct the SQL string

				sqlComm.CommandText = "INSERT INTO Supplier (RefID,\t";
				sqlComm.CommandText += "Code, NameID, RefNo, TypeID, FileAs, AddrID1, ";
				sqlComm.CommandText += "AddrID2, AddrID3, Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, ";
				sqlComm.CommandText += "Email2, Web, Other1, Other2, Contact1ID, Contact1, Contact1AddrID, Position1, ";
				sqlComm.CommandText += "Contact2ID, Contact2, Contact2AddrID, Position2, NominalID, VATID, ";
				sqlComm.CommandText += "VATCode, VATRate, CurrencyID, CreditTermsID, SettlementDays, SettlementDisc, CreditLimit, VATNumber, ";
				sqlComm.CommandText += "StatusID, Reason, SendMail, SetByID, DateSet, Categories, CategoriesDesc, ";
				sqlComm.CommandText += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn,SkypeId,BankName,BranchName,BankSortCode,BankAccountNumber,BIC,IBAN) ";
				sqlComm.CommandText += "VALUES (@RefID, @Code, @NameID, @RefNo, @TypeID, @FileAs, @AddrID1, @AddrID2, ";
				sqlComm.CommandText += "@AddrID3, @Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @Email1, @Email2, @Web, ";
				sqlComm.CommandText += "@Other1, @Other2, @Contact1ID, @Contact1, @Contact1AddrID, @Position1, @Contact2ID, ";
				sqlComm.CommandText += "@Contact2, @Contact2AddrID, @Position2, @NominalID, @VATID, @VATCode, @VATRate, ";
				sqlComm.CommandText += "@CurrencyID, @CreditTermsID, @SettlementDays, @SettlementDisc, @CreditLimit, @VATNumber, ";
				sqlComm.CommandText += "@StatusID, @Reason, @SendMail, @SetByID, @DateSet, @Categories, @CategoriesDesc, @CreatedBy, @CreatedOn, ";
				sqlComm.CommandText += "@LastChangedBy, @LastChangedOn,@SkypeId,@BankName,@BranchName,@BankSortCode,@BankAccountNumber,@BIC,@IBAN) ";
				// Running SELECT @@IDENTITY in the same batch and transaction returns the identity
				// just generated on this connection. ExecuteReader exposes it as the column ID.
				sqlComm.CommandText += "SELECT @@IDENTITY AS ID";

                // Parameters are matched by name, so adding the bank fields first does not affect
                // the order of the VALUES list.
                AddCharParameter(sqlComm, "@BankName", this.BankName);
                AddCharParameter(sqlComm, "@BranchName", this.BranchName);
                AddCharParameter(sqlComm, "@BankSortCode", this.BankSortCode);
                AddCharParameter(sqlComm, "@BankAccountNumber", this.BankAccountNumber);
                AddCharParameter(sqlComm, "@BIC", this.BIC);
                AddCharParameter(sqlComm, "@IBAN", this.IBAN);

				AddCharParameter(sqlComm, "@SkypeId", this.SkypeId);

				AddIntParameter(sqlComm, "@RefID", this.RefID);
				AddCharParameter(sqlComm, "@Code", this.Code);
				AddIntParameter(sqlComm, "@NameID", this.NameID);
				AddCharParameter(sqlComm, "@RefNo", this.RefNo);
				AddIntParameter(sqlComm, "@TypeID", this.TypeID);
				AddCharParameter(sqlComm, "@FileAs", this.FileAs);
				AddIntParameter(sqlComm, "@AddrID1", this.AddrID1);
				AddIntParameter(sqlComm, "@AddrID2", this.AddrID2);
				AddIntParameter(sqlComm, "@AddrID3", this.AddrID3);
				AddCharParameter(sqlComm, "@Phone1", this.Phone1);
				AddCharParameter(sqlComm, "@Phone2", this.Phone2);
				AddCharParameter(sqlComm, "@Mobile1", this.Mobile1);
				AddCharParameter(sqlComm, "@Mobile2", this.Mobile2);
				AddCharParameter(sqlComm, "@Fax", this.Fax);
				AddCharParameter(sqlComm, "@Email1", this.Email1);
				AddCharParameter(sqlComm, "@Email2", this.Email2);
				AddCharParameter(sqlComm, "@Web", this.Web);
				AddCharParameter(sqlComm, "@Other1", this.Other1);
				AddCharParameter(sqlComm, "@Other2", this.Other2);
				AddIntParameter(sqlComm, "@Contact1ID", this.Contact1ID);
				AddCharParameter(sqlComm, "@Contact1", this.Contact1);
				AddIntParameter(sqlComm, "@Contact1AddrID", this.Contact1AddrID);
				AddCharParameter(sqlComm, "@Position1", this.Position1);
				AddIntParameter(sqlComm, "@Contact2ID", this.Contact2ID);
				AddCharParameter(sqlComm, "@Contact2", this.Contact2);
				AddIntParameter(sqlComm, "@Contact2AddrID", this.Contact2AddrID);
				AddCharParameter(sqlComm, "@Position2", this.Position2);
				AddIntParameter(sqlComm, "@NominalID", this.NominalID);
				AddIntParameter(sqlComm, "@VATID", this.VATID);
				AddCharParameter(sqlComm, "@VATCode", this.VATCode);
				AddDblParameter(sqlComm, "@VATRate", this.VATRate);
				AddIntParameter(sqlComm, "@CurrencyID", this.CurrencyID);
				AddIntParameter(sqlComm, "@CreditTermsID", this.CreditTermsID);
				AddIntParameter(sqlComm, "@SettlementDays", this.SettlementDays);
				AddDblParameter(sqlComm, "@SettlementDisc", this.SettlementDisc);
				AddDblParameter(sqlComm, "@CreditLimit", this.CreditLimit);
				AddCharParameter(sqlComm, "@VATNumber", this.VATNumber);
				AddIntParameter(sqlComm, "@StatusID", this.StatusID);
				AddCharParameter(sqlComm, "@Reason", this.Reason);
				AddCharParameter(sqlComm, "@SendMail", this.SendMail);
				AddIntParameter(sqlComm, "@SetByID", this.SetByID);
				// AddDateParameter stores a year-1 DateSet, CreatedOn or LastChangedOn as NULL, so
				// CreatedOn and LastChangedOn are recorded only if the caller assigns them.
				AddDateParameter(sqlComm, "@DateSet", this.DateSet);
				AddNTextParameter(sqlComm, "@Categories", this.Categories);
				AddNTextParameter(sqlComm, "@CategoriesDesc", this.CategoriesDesc);
				// The same UserID is written as both CreatedBy and LastChangedBy for a new row.
				AddIntParameter(sqlComm, "@CreatedBy", this.UserID);
				AddDateParameter(sqlComm, "@CreatedOn", this.CreatedOn);
				AddIntParameter(sqlComm, "@LastChangedBy", this.UserID);
				AddDateParameter(sqlComm, "@LastChangedOn", this.LastChangedOn);

				objReader = sqlComm.ExecuteReader();
				if(objReader.Read())
				{
					this.ID = Convert.ToInt32(objReader["ID"]);
				}
                sqlComm.Parameters.Clear();
				// The reader is closed before Commit because the connection cannot run another
				// command, including the commit, while a reader is open on it.
				objReader.Close();
				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch (SqlException errsql)
			{
				ErrorMsg = errsql.Message.ToString();
				// Rollback is called only while the transaction is still pending, that is, while
				// its Connection is not null. The connection is then closed, so the next call
				// starts from Closed.
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
			finally
			{}
		}

		//This procedure updates the record for Supplier
		public bool UpdateData()
		{
			try
			{
				// Writes every editable field of the row whose ID equals this.ID inside one
				// transaction. RefID, CreatedBy, CreatedOn and CostLastYear are not in the SET
				// list, so they keep their stored values; UpdateLastYearCost changes CostLastYear
				// separately. An ID that matches no row updates nothing, and the method still
				// returns true.
				if(sqlConn.State == ConnectionState.Open)sqlConn.Close();
				sqlConn.Open();

				//create a transaction so that the update can be rolled back if it fails
				sqlTran = sqlConn.BeginTransaction();

				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;
				// As in InsertData, a status of 0 is saved as 1.
				if(this.intStatusID == 0)	this.intStatusID = 1;
				//Construct the SQL string

				sqlComm.CommandText = "UPDATE Supplier Set Code = @Code, ";
				sqlComm.CommandText += "NameID = @NameID, ";
				sqlComm.CommandText += "RefNo = @RefNo, ";
				sqlComm.CommandText += "TypeID = @TypeID, ";
				sqlComm.CommandText += "FileAs = @FileAs, ";
				sqlComm.CommandText += "AddrID1 = @AddrID1, ";
				sqlComm.CommandText += "AddrID2 = @AddrID2, ";
				sqlComm.CommandText += "AddrID3 = @AddrID3, ";
				sqlComm.CommandText += "Phone1 = @Phone1, ";
				sqlComm.CommandText += "Phone2 = @Phone2, ";
				sqlComm.CommandText += "Mobile1 = @Mobile1, ";
				sqlComm.CommandText += "Mobile2 = @Mobile2, ";
				sqlComm.CommandText += "Fax = @Fax, ";
				sqlComm.CommandText += "Email1 = @Email1, ";
				sqlComm.CommandText += "Email2 = @Email2, ";
				sqlComm.CommandText += "Web = @Web, ";
				sqlComm.CommandText += "Other1 = @Other1, ";
				sqlComm.CommandText += "Other2 = @Other2, ";
				sqlComm.CommandText += "Contact1ID = @Contact1ID, ";
				sqlComm.CommandText += "Contact1 = @Contact1, ";
				sqlComm.CommandText += "Contact1AddrID = @Contact1AddrID, ";
				sqlComm.CommandText += "Position1 = @Position1, ";
				sqlComm.CommandText += "Contact2ID = @Contact2ID, ";
				sqlComm.CommandText += "Contact2 = @Contact2, ";
				sqlComm.CommandText += "Contact2AddrID = @Contact2AddrID,";
				sqlComm.CommandText += "Position2 = @Position2, ";
				sqlComm.CommandText += "NominalID = @NominalID, ";
				sqlComm.CommandText += "VATID = @VATID, ";
				sqlComm.CommandText += "VATCode = @VATCode, ";
				sqlComm.CommandText += "VATRate = @VATRate, ";
				sqlComm.CommandText += "CurrencyID = @CurrencyID, ";
				sqlComm.CommandText += "CreditTermsID = @CreditTermsID, ";
				sqlComm.CommandText += "SettlementDays = @SettlementDays, ";
				sqlComm.CommandText += "SettlementDisc = @SettlementDisc, ";
				sqlComm.CommandText += "CreditLimit = @CreditLimit, ";
				sqlComm.CommandText += "VATNumber = @VATNumber, ";
				sqlComm.CommandText += "StatusID = @StatusID, ";
				sqlComm.CommandText += "Reason = @Reason, ";
				sqlComm.CommandText += "SendMail = @SendMail, ";
				sqlComm.CommandText += "SetByID = @SetByID, ";
				sqlComm.CommandText += "DateSet = @DateSet, ";
				sqlComm.CommandText += "Categories = @Categories, ";
				sqlComm.CommandText += "CategoriesDesc = @CategoriesDesc, ";
				sqlComm.CommandText += "LastChangedBy = @LastChangedBy, ";
				sqlComm.CommandText += "LastChangedOn = @LastChangedOn,SkypeId=@SkypeId,BankName=@BankName,BranchName=@BranchName,BankSortCode=@BankSortCode,";
                sqlComm.CommandText += "BankAccountNumber=@BankAccountNumber,BIC=@BIC,IBAN=@IBAN Where ID = @ID";

                AddCharParameter(sqlComm, "@BankName", this.BankName);
                AddCharParameter(sqlComm, "@BranchName", this.BranchName);
                AddCharParameter(sqlComm, "@BankSortCode", this.BankSortCode);
                AddCharParameter(sqlComm, "@BankAccountNumber", this.BankAccountNumber);
                AddCharParameter(sqlComm, "@BIC", this.BIC);
                AddCharParameter(sqlComm, "@IBAN", this.IBAN);

				AddCharParameter(sqlComm, "@SkypeId", this.SkypeId);

				// @ID selects the row in the WHERE clause, and the remaining parameters feed the
				// SET list.
				AddIntParameter(sqlComm, "@ID", this.ID);

				AddCharParameter(sqlComm, "@Code", this.Code);
				AddIntParameter(sqlComm, "@NameID", this.NameID);
				AddCharParameter(sqlComm, "@RefNo", this.RefNo);
				AddIntParameter(sqlComm, "@TypeID", this.TypeID);
				AddCharParameter(sqlComm, "@FileAs", this.FileAs);
				AddIntParameter(sqlComm, "@AddrID1", this.AddrID1);
				AddIntParameter(sqlComm, "@AddrID2", this.AddrID2);
				AddIntParameter(sqlComm, "@AddrID3", this.AddrID3);
				AddCharParameter(sqlComm, "@Phone1", this.Phone1);
				AddCharParameter(sqlComm, "@Phone2", this.Phone2);
				AddCharParameter(sqlComm, "@Mobile1", this.Mobile1);
				AddCharParameter(sqlComm, "@Mobile2", this.Mobile2);
				AddCharParameter(sqlComm, "@Fax", this.Fax);
				AddCharParameter(sqlComm, "@Email1", this.Email1);
				AddCharParameter(sqlComm, "@Email2", this.Email2);
				AddCharParameter(sqlComm, "@Web", this.Web);
				AddCharParameter(sqlComm, "@Other1", this.Other1);
				AddCharParameter(sqlComm, "@Other2", this.Other2);
				AddIntParameter(sqlComm, "@Contact1ID", this.Contact1ID);
				AddCharParameter(sqlComm, "@Contact1", this.Contact1);
				AddIntParameter(sqlComm, "@Contact1AddrID", this.Contact1AddrID);
				AddCharParameter(sqlComm, "@Position1", this.Position1);
				AddIntParameter(sqlComm, "@Contact2ID", this.Contact2ID);
				AddCharParameter(sqlComm, "@Contact2", this.Contact2);
				AddIntParameter(sqlComm, "@Contact2AddrID", this.Contact2AddrID);
				AddCharParameter(sqlComm, "@Position2", this.Position2);
				AddIntParameter(sqlComm, "@NominalID", this.NominalID);
				AddIntParameter(sqlComm, "@VATID", this.VATID);
				AddCharParameter(sqlComm, "@VATCode", this.VATCode);
				AddDblParameter(sqlComm, "@VATRate", this.VATRate);
				AddIntParameter(sqlComm, "@CurrencyID", this.CurrencyID);
				AddIntParameter(sqlComm, "@CreditTermsID", this.CreditTermsID);
				AddIntParameter(sqlComm, "@SettlementDays", this.SettlementDays);
				AddDblParameter(sqlComm, "@SettlementDisc", this.SettlementDisc);
				AddDblParameter(sqlComm, "@CreditLimit", this.CreditLimit);
				AddCharParameter(sqlComm, "@VATNumber", this.VATNumber);
				AddIntParameter(sqlComm, "@StatusID", this.StatusID);
				AddCharParameter(sqlComm, "@Reason", this.Reason);
				AddCharParameter(sqlComm, "@SendMail", this.SendMail);
				AddIntParameter(sqlComm, "@SetByID", this.SetByID);
				AddDateParameter(sqlComm, "@DateSet", this.DateSet);
				AddNTextParameter(sqlComm, "@Categories", this.Categories);
				AddNTextParameter(sqlComm, "@CategoriesDesc", this.CategoriesDesc);
				AddIntParameter(sqlComm, "@LastChangedBy", this.UserID);
				// LastChangedOn is taken from the property, so the caller must set it; a year-1
				// value clears the column to NULL. UpdateLastYearCost, by contrast, stamps
				// DateTime.Now.
				AddDateParameter(sqlComm, "@LastChangedOn", this.LastChangedOn);

				sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
				// On success, the transaction is committed and the command disposed, but the
				// connection stays open. The next method closes it before reopening.
				sqlTran.Commit();
				sqlComm.Dispose();
				return true;
			}
			catch (SqlException errsql)
			{
				ErrorMsg = errsql.Message.ToString();
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
			finally
			{}
		}

		//This procedure deletes a record for a given Supplier
		public bool DeleteData()
		{
			// Check if the ID is there, Possibly a dataprogramming error
			if (ID == 0)
			{
				// An ID of 0 names no Supplier row, so nothing is attempted.
				ErrorMsg = "Supplier ID is Missing";
				return false;
			}
			// FetchData loads NameID and the three address keys that the checks and DeleteSupplier
			// need. For an ID with no row, FetchData returns false and these keys stay at 0 from
			// its reset.
			FetchData();
			// A supplier with rows in JOURNAL is refused before anything is deleted, with the
			// reason in ErrorMsg.
			if(!IsSupplierDeletable(ID))return false;
			// Each check passes the option Supplier, so this supplier's own reference in the
			// Supplier table is allowed if it is the only one, while a use by any other table
			// blocks that delete. A false result does not stop the supplier from being deleted. It
			// only keeps that address or name row, and ErrorMsg holds the last refusal text.
			bool bDelAddr1 = IsAddressDeletable("Supplier", AddrID1);
			bool bDelAddr2 = IsAddressDeletable("Supplier", AddrID2);
			bool bDelAddr3 = IsAddressDeletable("Supplier", AddrID3);
			bool bDelName  = IsNameDeletable("Supplier", NameID);
			
			// DeleteSupplier runs in its own transaction. Contacts are removed afterwards in a
			// second transaction, only if the first succeeded, and the result of the contact step
			// does not change the true returned here.
			if(DeleteSupplier(bDelName, bDelAddr1, bDelAddr2, bDelAddr3))
			{
				DeleteContacts("Supplier", ID);
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Refuses deletion when any JOURNAL row has SupplierID equal to the argument.
		/// IsSupplierExists answers true on error, so a failed count also refuses; its exception
		/// text in ErrorMsg is then overwritten by the refusal message.
		/// </summary>
		public bool IsSupplierDeletable(int iSupplierID)
		{
			if(IsSupplierExists("JOURNAL", "SupplierID", iSupplierID))
			{
				ErrorMsg = "Transactions already exists for this Supplier, cannot delete";
				return false;
			}
			return true;
		}

		private bool IsSupplierExists(string strTableName, string strFieldName, int intSuppID)
		{
			SqlDataReader objRead=null;
			int iCount = 0;
            // The table and column names are joined into the SQL text, so they must be fixed names
            // such as those IsSupplierDeletable passes. Only the ID is sent as a parameter.
            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @SuppID";
			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);
                if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}
				AddIntParameter(sqlComm, "@SuppID", intSuppID);

				sqlComm.Connection.Open();
				objRead = sqlComm.ExecuteReader();
				if (objRead.Read())
				{
					iCount = Convert.ToInt32(objRead["RECCOUNT"].ToString());
				}
				objRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				if (iCount > 0)
					return true;
				else
					return false;
			}
			catch(Exception err)
			{
				// An error counts as a match, so a failed check blocks deletion instead of
				// allowing it.
				sqlComm.Connection.Close();
				ErrorMsg = err.ToString();
				return true;
			}
		}

		/// <summary>
		/// Deletes the contacts whose Type equals strSource and whose RefID equals the supplier ID,
		/// together with the name and address rows that PrepareContactDelete marked Yes, all in one
		/// transaction. A null or empty list returns true without opening a transaction.
		/// </summary>
		private bool DeleteContacts(string strSource, int intRefID)
		{
			DataTable dt = PrepareContactDelete( strSource, intRefID);
			if(dt == null)
				return true;
			else if(dt.Rows.Count == 0)
				return true;

			//Declare a new SQL Command object
			if(sqlConn.State == ConnectionState.Open)sqlConn.Close();
			// PrepareContactDelete has finished all its queries and closed the connection before
			// this transaction opens, so none of its checks runs inside the transaction.
			sqlConn.Open();
			//Instantiate the SQLTransaction
			sqlTran = sqlConn.BeginTransaction();
			sqlComm = new SqlCommand();
			sqlComm.Transaction = sqlTran;
			sqlComm.Connection = sqlConn;

			try
			{
				foreach(DataRow dr in dt.Rows)
				{
					// The same command is reused for every statement, and each statement adds a
					// parameter named @ID. Without Parameters.Clear, a second @ID would join the
					// collection, and a value set by name would go to the first one.
					sqlComm.CommandText = "DELETE FROM CONTACT WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["ID"]));
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();

					// Each flag is Yes, No, or empty when the key was 0 or not a number, and only
					// Yes triggers the delete.
					if(dr["DelName"].ToString() == "Yes")
					{
						sqlComm.CommandText = "DELETE FROM NAME WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["NameID"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
						
					if(dr["DelAddr1"].ToString() == "Yes")
					{
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["AddrID1"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
					if(dr["DelAddr2"].ToString() == "Yes")
					{
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["AddrID2"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
					if(dr["DelAddr3"].ToString() == "Yes")
					{
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["AddrID3"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
				}
				// Either every contact, name and address delete is committed, or on any exception
				// all of them are rolled back and ErrorMsg receives the exception text.
				sqlTran.Commit();
				sqlComm.Dispose();
				return true;
			}
			catch(Exception errsql)
			{
				strErrMsg = errsql.ToString();
				sqlTran.Rollback();
				sqlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Lists this supplier's contacts and decides for each whether its name and three address
		/// rows can also be removed. The first pass reads the contact ID, NameID and address keys.
		/// The second pass sets DelName and DelAddr1 to DelAddr3 to Yes or No, and runs after the
		/// reader and connection are closed because each check opens the shared connection again.
		/// </summary>
		private DataTable PrepareContactDelete(string strSource, int intRefID)
		{
			DataTable dt = new DataTable();
			string strSQLSub = "SELECT C.ID, C.NameID, C.AddrID1, C.AddrID2, C.AddrID3 ";
			strSQLSub += "FROM Contact C WHERE C.RefID = @RefID ";
			strSQLSub += "AND C.Type = @Type Order By C.ID";
			int iFieldVal;
			try
			{
				sqlComm = new SqlCommand(strSQLSub, sqlConn);
                if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}
				sqlComm.Parameters.Add (new SqlParameter("@RefID", SqlDbType.Int));
				sqlComm.Parameters["@RefID"].Value = intRefID;
				sqlComm.Parameters.Add (new SqlParameter("@Type", SqlDbType.VarChar));
				sqlComm.Parameters["@Type"].Value = strSource;

				sqlComm.Connection.Open();
				objReader = sqlComm.ExecuteReader();
				// ID is typed Int32 and the other keys String, so a NULL key is stored as '' and
				// later becomes 0 through SetIntegerValue.
				dt.Columns.Add("ID", Type.GetType("System.Int32"));
				dt.Columns.Add("NameID", Type.GetType("System.String"));
				dt.Columns.Add("AddrID1", Type.GetType("System.String"));
				dt.Columns.Add("AddrID2", Type.GetType("System.String"));
				dt.Columns.Add("AddrID3", Type.GetType("System.String"));
				dt.Columns.Add("DelName", Type.GetType("System.String"));
				dt.Columns.Add("DelAddr1", Type.GetType("System.String"));
				dt.Columns.Add("DelAddr2", Type.GetType("System.String"));
				dt.Columns.Add("DelAddr3", Type.GetType("System.String"));

				while(objReader.Read())
				{
					dt.Rows.Add(new object[]
								   {objReader["ID"].ToString(),
									   objReader["NameID"].ToString(),
									   objReader["AddrID1"].ToString(),
									   objReader["AddrID2"].ToString(),
									   objReader["AddrID3"].ToString(),
									   "","","",""});
				}
				objReader.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
			}
			catch(Exception errsql)
			{
				// On error, the table keeps whatever rows were read, possibly none, and ErrorMsg
				// holds the exception text. DeleteContacts treats an empty table as nothing to
				// delete.
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				ErrorMsg = errsql.ToString();
			}
			if(dt.Rows.Count == 0)
				return dt;

			iFieldVal = 0;
			foreach(DataRow dr in dt.Rows)
			{
				// A key of 0 leaves the flag empty, so DeleteContacts skips it. The option Contact
				// lets the contact's own single reference through, so a name used only by this
				// contact is marked Yes. A name that a Client row also uses is marked No.
				iFieldVal = SetIntegerValue(dr["NameID"]);
				if(iFieldVal > 0)
				{
					if(IsNameDeletable("Contact", iFieldVal))
						dr["DelName"] = "Yes";
					else
						dr["DelName"] = "No";
				}
				iFieldVal = SetIntegerValue(dr["AddrID1"]);
				if(iFieldVal > 0)
				{
					if(IsAddressDeletable("Contact", iFieldVal))
						dr["DelAddr1"] = "Yes";
					else
						dr["DelAddr1"] = "No";
				}

				iFieldVal = SetIntegerValue(dr["AddrID2"]);
				if(iFieldVal > 0)
				{
					if(IsAddressDeletable("Contact", iFieldVal))
						dr["DelAddr2"] = "Yes";
					else
						dr["DelAddr2"] = "No";
				}

				iFieldVal = SetIntegerValue(dr["AddrID3"]);
				if(iFieldVal > 0)
				{
					if(IsAddressDeletable("Contact", iFieldVal))
						dr["DelAddr3"] = "Yes";
					else
						dr["DelAddr3"] = "No";
				}
				// AcceptChanges marks the flag edits as accepted in the DataTable. DeleteContacts
				// only reads the values, so this does not change which rows are deleted.
				dt.AcceptChanges();
			}
			return dt;
		}

		/// <summary>
		/// Converts a DataRow value to int and returns 0 for anything Convert.ToInt32 rejects. For
		/// example, '42' gives 42, while '' throws FormatException and DBNull throws
		/// InvalidCastException; both are caught and give 0.
		/// </summary>
		private int SetIntegerValue(object Val)
		{
			int iVal = 0;
			try
			{
				iVal = Convert.ToInt32(Val);
			}
			catch{}
			return iVal;
		}

		/// <summary>
		/// Removes the Supplier row and its SuppOtherInfo rows, then the Name row and up to three
		/// Address rows whose flags are true, all within one transaction. The keys come from this
		/// object's fields as FetchData loaded them. Any exception rolls everything back and
		/// returns false with the exception text in ErrorMsg.
		/// </summary>
		private bool DeleteSupplier(bool DelNameID, bool DelAddrID1, bool DelAddrID2, bool DelAddrID3)
		{
			try
			{
				//Declare a new SQL Command object
				if(sqlConn.State == ConnectionState.Open)sqlConn.Close();
				sqlConn.Open();
				//Instantiate the SQLTransaction
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				//delete supplier data
				sqlComm.CommandText = "DELETE FROM SUPPLIER WHERE ID = @ID";
				AddIntParameter(sqlComm, "@ID", this.ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// SuppOtherInfo rows are keyed by SuppID and are removed with the supplier.
				sqlComm.CommandText = "DELETE FROM SuppOtherInfo WHERE SuppID = @SuppID";
				AddIntParameter(sqlComm, "@SuppID", this.ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// The name and addresses are deleted after the supplier row that refers to them.
				if(DelNameID)
				{
					sqlComm.CommandText = "DELETE FROM Name WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", this.NameID);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
		
				if(DelAddrID1)
				{
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", this.AddrID1);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(DelAddrID2)
				{
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", this.AddrID2);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(DelAddrID3)
				{
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", this.AddrID3);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}

				sqlTran.Commit();
				sqlComm.Dispose();
				return true;
			}
			catch(Exception err)
			{
				strErrMsg = err.ToString();
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlComm != null) sqlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Checks twelve tables in a fixed order, from Client to Settings, for rows that use the
		/// address key. The table matching strOption may hold one such row, the owner's own, while
		/// any other table that holds the address causes an immediate refusal. The first refusal
		/// sets ErrorMsg and returns false. For example, a supplier address also used by one Job
		/// passes the Supplier test with a count of 1, then fails at Job with 'Address already
		/// exists for Job, cannot delete'.
		/// </summary>
		private bool IsAddressDeletable(string strOption, int intAddrID)
		{
			// IsAddressExists reports true on a query error and GetAddressCount reports 0. An
			// error in the owner's own table therefore still passes, while an error in any other
			// table refuses.
			if(IsAddressExists("Client", intAddrID))
			{
				if(strOption == "Client")
				{
					// More than one row in the owner's table means another record of the same kind
					// shares the address.
					if(GetAddressCount("Client", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Clients, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Client, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("Staff", intAddrID))
			{
				if(strOption == "Staff")
				{
					if(GetAddressCount("Staff", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Staff, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Staff, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("Supplier", intAddrID))
			{
				if(strOption == "Supplier")
				{
					if(GetAddressCount("Supplier", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Suppliers, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Supplier, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("Job", intAddrID))
			{
				if(strOption == "Job")
				{
					if(GetAddressCount("Job", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Jobs, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Job, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("RecurringJob", intAddrID))
			{
				if(strOption == "RecurringJob")
				{
					if(GetAddressCount("RecurringJob", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other RecurringJobs, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for RecurringJob, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("Banker", intAddrID))
			{
				if(strOption == "Banker")
				{
					if(GetAddressCount("Banker", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Bankers, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Banker, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("Solicitor", intAddrID))
			{
				if(strOption == "Solicitor")
				{
					if(GetAddressCount("Solicitor", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Solicitors, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Solicitor, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("Office", intAddrID))
			{
				if(strOption == "Office")
				{
					if(GetAddressCount("Office", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Offices, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Office, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("TaxOffice", intAddrID))
			{
				if(strOption == "TaxOffice")
				{
					if(GetAddressCount("TaxOffice", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Tax Offices, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Tax Office, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("VATOffice", intAddrID))
			{
				if(strOption == "VATOffice")
				{
					if(GetAddressCount("VATOffice", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other VAT Offices, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for VAT Office, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("Contact", intAddrID))
			{
				if(strOption == "Contact")
				{
					if(GetAddressCount("Contact", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Contacts, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Contact, cannot delete";
					return false;
				}
			}

			if(IsAddressExists("Settings", intAddrID))
			{
				if(strOption == "Settings")
				{
					if(GetAddressCount("Settings", intAddrID) > 1)
					{
						ErrorMsg = "Address already exists for other Settings, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Address already exists for Settings, cannot delete";
					return false;
				}
			}
			return true;
		}

		private bool IsAddressExists(string strTableName, int intAddrID)
		{
			SqlDataReader objRead=null;
			int iCount = 0;
			string strSQLSub = "";
            // Counts rows in the named table that use the key in any of its address columns:
            // AddrID1 and AddrID2 for every table, AddrID3 for all tables except Staff, and
            // AddrID4 to AddrID6 for Client. A row that uses the key in two columns counts once.
            // Returns true for a count above 0, and also true on any exception.
            strSQLSub = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
			if(strTableName != "Staff")
				strSQLSub += " or AddrID3 = @AddressKey";
			if(strTableName == "Client")
				strSQLSub += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";
			try
			{
				sqlComm = new SqlCommand(strSQLSub, sqlConn);
                if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add (new SqlParameter("@AddressKey", SqlDbType.Int));
				sqlComm.Parameters["@AddressKey"].Value = intAddrID;

				sqlComm.Connection.Open();
				objRead = sqlComm.ExecuteReader();
				if (objRead.Read())
				{
					iCount = Convert.ToInt32(objRead["RECCOUNT"].ToString());
				}

				objRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

				if (iCount > 0)
					return true;
				else
					return false;
			}
			catch(Exception err)
			{
				ErrorMsg = err.ToString();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return true;
			}
		}

		private int GetAddressCount(string strTableName, int intAddrID)
		{
			SqlDataReader objRead=null;
			int iCount = 0;
			string strSQLSub = "";
            // Uses the same WHERE clause as IsAddressExists but returns the number of matching
            // rows, or 0 on error. For example, one Supplier row with the key in AddrID1 and
            // AddrID3 plus another with it in AddrID2 give 2.
            strSQLSub = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
			if(strTableName != "Staff")
				strSQLSub += "or AddrID3 = @AddressKey";	
			if(strTableName == "Client")
				strSQLSub += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";
			try
			{
				sqlComm = new SqlCommand(strSQLSub, sqlConn);
                if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add (new SqlParameter("@AddressKey", SqlDbType.Int));
				sqlComm.Parameters["@AddressKey"].Value = intAddrID;

				sqlComm.Connection.Open();
				objRead = sqlComm.ExecuteReader();
				if (objRead.Read())
				{
					iCount = Convert.ToInt32(objRead["RECCOUNT"].ToString());
				}
				objRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return iCount;
			}
			catch(Exception err)
			{
				ErrorMsg = err.ToString();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// Follows the same pattern as IsAddressDeletable for a Name key. It first checks the
		/// NameID column of Client, Supplier, Banker, Solicitor, TaxOffice, VATOffice and Contact,
		/// then the Contact1ID and Contact2ID columns of Banker, Solicitor, TaxOffice, VATOffice
		/// and Contact. The table matching strOption may hold one reference, any other table
		/// holding it refuses, and the first refusal sets ErrorMsg and returns false.
		/// </summary>
		private bool IsNameDeletable(string strOption, int intMasterNameID)
		{
			if(IsNameExists("Client", intMasterNameID))
			{
				if(strOption == "Client")
				{
					if(GetNameCount("Client", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Clients, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Client, cannot delete";
					return false;
				}
			}

			if(IsNameExists("Supplier", intMasterNameID))
			{
				if(strOption == "Supplier")
				{
					if(GetNameCount("Supplier", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Suppliers, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Supplier, cannot delete";
					return false;
				}
			}

			if(IsNameExists("Banker", intMasterNameID))
			{
				if(strOption == "Banker")
				{
					if(GetNameCount("Banker", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Bankers, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Banker, cannot delete";
					return false;
				}
			}

			if(IsNameExists("Solicitor", intMasterNameID))
			{
				if(strOption == "Solicitor")
				{
					if(GetNameCount("Solicitor", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Solicitors, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Solicitor, cannot delete";
					return false;
				}
			}

			if(IsNameExists("TaxOffice", intMasterNameID))
			{
				if(strOption == "TaxOffice")
				{
					if(GetNameCount("TaxOffice", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Tax Offices, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Tax Office, cannot delete";
					return false;
				}
			}

			if(IsNameExists("VATOffice", intMasterNameID))
			{
				if(strOption == "VATOffice")
				{
					if(GetNameCount("VATOffice", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other VAT Offices, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for VAT Office, cannot delete";
					return false;
				}
			}

			if(IsNameExists("Contact", intMasterNameID))
			{
				if(strOption == "Contact")
				{
					if(GetNameCount("Contact", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Contacts, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Contact, cannot delete";
					return false;
				}
			}

			// From here on, the key is compared with the Contact1ID and Contact2ID columns of each
			// table instead of NameID.
			if(IsNameExistsAsContact("Banker", intMasterNameID))
			{
				if(strOption == "Banker")
				{
					if(GetNameCountAsContact("Banker", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Bankers Contact, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Banker Contact, cannot delete";
					return false;
				}
			}

			if(IsNameExistsAsContact("Solicitor", intMasterNameID))
			{
				if(strOption == "Solicitor")
				{
					if(GetNameCountAsContact("Solicitor", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Solicitors Contact, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Solicitor Contact, cannot delete";
					return false;
				}
			}

			if(IsNameExistsAsContact("TaxOffice", intMasterNameID))
			{
				if(strOption == "TaxOffice")
				{
					if(GetNameCountAsContact("TaxOffice", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Tax Offices Contact, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Tax Office Contact, cannot delete";
					return false;
				}
			}

			if(IsNameExistsAsContact("VATOffice", intMasterNameID))
			{
				if(strOption == "VATOffice")
				{
					if(GetNameCountAsContact("VATOffice", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other VAT Offices Contact, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for VAT Office Contact, cannot delete";
					return false;
				}
			}

			if(IsNameExistsAsContact("Contact", intMasterNameID))
			{
				if(strOption == "Contact")
				{
					if(GetNameCountAsContact("Contact", intMasterNameID) > 1)
					{
						ErrorMsg = "Name already exists for other Contacts, cannot delete";
						return false;
					}
				}
				else
				{
					ErrorMsg = "Name already exists for Contact, cannot delete";
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Counts rows whose NameID equals the key. Returns true for a count above 0, and true on
		/// error so that a failed query blocks deletion.
		/// </summary>
		private bool IsNameExists(string strTableName, int intMasterNameID)
		{
			SqlDataReader objRead=null;
			int iCount = 0;
			string strSQLSub = "";
            strSQLSub = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where NameID = @NameKey ";
			try
			{
				sqlComm = new SqlCommand(strSQLSub, sqlConn);
                if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add (new SqlParameter("@NameKey", SqlDbType.Int));
				sqlComm.Parameters["@NameKey"].Value = intMasterNameID;

				sqlComm.Connection.Open();
				objRead = sqlComm.ExecuteReader();
				if (objRead.Read())
				{
					iCount = Convert.ToInt32(objRead["RECCOUNT"].ToString());
				}

				objRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

				if (iCount > 0)
					return true;
				else
					return false;
			}
			catch(Exception err)
			{
				ErrorMsg = err.ToString();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return true;
			}
		}

		/// <summary>
		/// Counts rows whose Contact1ID or Contact2ID equals the key; a row with the key in both
		/// columns counts once. Returns true for a count above 0 or on error.
		/// </summary>
		private bool IsNameExistsAsContact(string strTableName, int intMasterNameID)
		{
			SqlDataReader objRead=null;
			int iCount = 0;
			string strSQLSub = "";
            strSQLSub = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where Contact1ID = @NameKey OR Contact2ID = @NameKey";
			try
			{
				sqlComm = new SqlCommand(strSQLSub, sqlConn);
                if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add (new SqlParameter("@NameKey", SqlDbType.Int));
				sqlComm.Parameters["@NameKey"].Value = intMasterNameID;

				sqlComm.Connection.Open();
				objRead = sqlComm.ExecuteReader();
				if (objRead.Read())
				{
					iCount = Convert.ToInt32(objRead["RECCOUNT"].ToString());
				}

				objRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

				if (iCount > 0)
					return true;
				else
					return false;
			}
			catch(Exception err)
			{
				ErrorMsg = err.ToString();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return true;
			}
		}

		/// <summary>
		/// Returns the number of rows with this NameID, which IsNameDeletable uses when the table
		/// is the owner's own. Returns 0 on error, which lets the owner's check pass.
		/// </summary>
		private int GetNameCount(string strTableName, int intMasterNameID)
		{
			SqlDataReader objRead=null;
			int iCount = 0;
			string strSQLSub = "";
            strSQLSub = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where NameID = @NameKey";
			try
			{
				sqlComm = new SqlCommand(strSQLSub, sqlConn);
                if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add (new SqlParameter("@NameKey", SqlDbType.Int));
				sqlComm.Parameters["@NameKey"].Value = intMasterNameID;

				sqlComm.Connection.Open();
				objRead = sqlComm.ExecuteReader();
				if (objRead.Read())
				{
					iCount = Convert.ToInt32(objRead["RECCOUNT"].ToString());
				}
				objRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return iCount;
			}
			catch(Exception err)
			{
				ErrorMsg = err.ToString();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// Returns the number of rows that hold the key in Contact1ID or Contact2ID, or 0 on error.
		/// </summary>
		private int GetNameCountAsContact(string strTableName, int intMasterNameID)
		{
			SqlDataReader objRead=null;
			int iCount = 0;
			string strSQLSub = "";
            strSQLSub = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where Contact1ID = @NameKey OR Contact2ID = @NameKey";
			try
			{
				sqlComm = new SqlCommand(strSQLSub, sqlConn);
                if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add (new SqlParameter("@NameKey", SqlDbType.Int));
				sqlComm.Parameters["@NameKey"].Value = intMasterNameID;

				sqlComm.Connection.Open();
				objRead = sqlComm.ExecuteReader();
				if (objRead.Read())
				{
					iCount = Convert.ToInt32(objRead["RECCOUNT"].ToString());
				}
				objRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return iCount;
			}
			catch(Exception err)
			{
				ErrorMsg = err.ToString();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// Deletes by explicit keys without any reference checks, all in one transaction: the
		/// supplier row, every Contact row with Type Supplier and RefID equal to the supplier ID,
		/// its SuppOtherInfo rows, and each address key above 0. Unlike DeleteData(), it removes
		/// neither the Name row nor the contacts' own names and addresses. Any exception rolls back
		/// and returns false with the exception text in ErrorMsg.
		/// </summary>
		public bool DeleteData(int intSupplierID, 
										int intAddressID1,
										int intAddressID2, 
										int intAddressID3)
		{
			try
			{
				//Declare a new SQL Command object
				if(sqlConn.State == ConnectionState.Open)sqlConn.Close();
				sqlConn.Open();
				//Instantiate the SQLTransaction
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				//Construct the SQL string

				sqlComm.CommandText = "DELETE FROM SUPPLIER WHERE ID = @ID";
				AddIntParameter(sqlComm, "@ID", intSupplierID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Type is sent as a Char parameter with the text Supplier, the same value
				// DeleteData() passes to PrepareContactDelete.
				sqlComm.CommandText = "DELETE FROM Contact WHERE Type = @Type AND RefID = @RefID";
				AddCharParameter(sqlComm, "@Type", "Supplier");
				AddIntParameter(sqlComm, "@RefID", intSupplierID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				sqlComm.CommandText = "DELETE FROM SuppOtherInfo WHERE SuppID = @SuppID";
				AddIntParameter(sqlComm, "@SuppID", intSupplierID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// A key of 0 means there is no address, so it is skipped. Positive keys are
				// deleted even when other records use them.
				if(intAddressID1 > 0)
				{
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", intAddressID1);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(intAddressID2 > 0)
				{
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", intAddressID2);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(intAddressID3 > 0)
				{
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", intAddressID3);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}

				sqlTran.Commit();
				sqlComm.Dispose();
				return true;
			}
			catch(Exception err)
			{
				strErrMsg = err.ToString();
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlComm != null) sqlComm.Dispose();
				return false;
			}
		}

		#endregion

		//This Procedure Returns Max of Supplier Code
		public string GetMaxCode(string strPrefix)
		{
			// Returns, as text, the largest number that follows the prefix in codes starting with
			// it; '0' when no code qualifies; or null with ErrorMsg set on SqlException. SQL
			// SUBSTRING counts from 1, so the digits start at prefix length plus 1, and up to 10
			// characters are read. For example, prefix 'SUP' with codes SUP001, SUP045 and SUPX1
			// gives the tails 001, 045 and X1. ISNUMERIC drops X1, the casts give 1 and 45, and
			// the result is '45'.
			string strReturn = "0";
			int iPrefixLen = 0;
			int iStartPos = 0;

			iPrefixLen = strPrefix.Length;
			iStartPos = strPrefix.Length + 1;

			// The prefix length goes into the SQL text as a number, while the prefix itself is a
			// parameter compared with LEFT(Code, length).
			strSQL = "SELECT distinct MAX(CAST(SUBSTRING(Code," + iStartPos.ToString() + ",10) AS int)) as MaxSuppNo FROM Supplier ";
			strSQL = strSQL + "WHERE LEFT(Code," + iPrefixLen.ToString() + ")= @Prefix ";
			strSQL = strSQL + "AND ISNUMERIC(SUBSTRING(Code," + iStartPos.ToString() + ",10))<>0 ";
			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);

				if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}
				sqlComm.Connection.Open();
				sqlComm.Parameters.Add(new SqlParameter("@Prefix", SqlDbType.VarChar)); 
				sqlComm.Parameters["@Prefix"].Value = strPrefix;

				objReader = sqlComm.ExecuteReader();
				if(objReader.Read())
				{
					// MAX over no rows gives NULL, which reads as '' and is reported as '0'.
					if(objReader["MaxSuppNo"].ToString().Trim().Length > 0)
					{
						strReturn = objReader["MaxSuppNo"].ToString();
					}
					else
						strReturn = "0";
				}
				sqlComm.Connection.Close();
				sqlComm.Dispose();
			}
			catch(SqlException errsql)
			{
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				ErrorMsg = errsql.Message.ToString();
				return null;
			}
			finally
			{}
			return strReturn;
		}

		//This Procedure check whether given Supplier Name already exists or not
		public bool IsDuplicateSuppName(string strSuppName, int iSuppID)
		{
			// Construct the SQL string
			bool bReturn = false;
			// This local strSQL hides the field of the same name, as the local reader hides
			// objReader, so the shared SQL text is left as it was.
			string strSQL;
			SqlDataReader objReader = null; 
			try
			{
				// Returns true when a supplier's linked Name row has exactly this name. The
				// connection is closed first if it is open, then opened for the count and closed
				// again.
				if(this.Connection.State == System.Data.ConnectionState.Open)
				{
					this.Connection.Close();
				}
				
				strSQL = "SELECT COUNT(S.Code) AS CNT FROM Supplier S, Name N WHERE S.NameID = N.ID AND N.Name = @Name ";

				// A positive iSuppID excludes that supplier, so a record being edited does not
				// count as its own duplicate. A value of 0 or less checks against all suppliers.
				if(iSuppID > 0)
				{
					strSQL += " AND S.ID ";
					strSQL += "!=@SuppID";
				}

				sqlComm = new SqlCommand(strSQL, this.Connection);
				sqlComm.Parameters.Add(new SqlParameter("@Name", SqlDbType.VarChar)); 
				sqlComm.Parameters["@Name"].Value = strSuppName;

				if(iSuppID > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@SuppID", SqlDbType.Int)); 
					sqlComm.Parameters["@SuppID"].Value = iSuppID;
				}

				sqlComm.Connection.Open();
				objReader = sqlComm.ExecuteReader();

				if(objReader != null)
				{
					if(objReader.Read())
					{
						// Any count of 1 or more gives true.
						if(Convert.ToInt32(objReader["CNT"].ToString()) >=1)
						{
							bReturn = true;
						}
					}
					objReader.Close();
				}
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				return bReturn;
			}
			catch (SqlException errsql)
			{
				ErrorMsg = errsql.Message;
				sqlConn.Close();
				sqlComm.Dispose();
				// On SqlException the answer is false with ErrorMsg set, so a caller must check
				// ErrorMsg to tell a failed check from 'no duplicate'.
				return false;
			}
			finally
			{}
		}

		//This Procedure check whether given Supplier Code already exists or not
		public bool IsDuplicateSuppCode(string strSuppCode, int iSuppID)
		{
			// Construct the SQL string
			bool bReturn = false;
			string strSQL;
			SqlDataReader objReader = null;
			
			try
			{
				if(this.Connection.State == System.Data.ConnectionState.Open)
				{
					this.Connection.Close();
				}
				
				// Works like IsDuplicateSuppName but compares Code directly on the Supplier table,
				// without the Name join.
				strSQL = "SELECT COUNT(Code) AS CNT FROM Supplier WHERE Code = @Code ";

				if(iSuppID > 0)
				{
					strSQL += " AND ID ";
					strSQL += "!=@SuppID";
				}

				sqlComm = new SqlCommand(strSQL, this.Connection);
				sqlComm.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar)); 
				sqlComm.Parameters["@Code"].Value = strSuppCode;

				if(iSuppID > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@SuppID", SqlDbType.Int)); 
					sqlComm.Parameters["@SuppID"].Value = iSuppID;
				}

				sqlComm.Connection.Open();
				objReader = sqlComm.ExecuteReader();

				if(objReader != null)
				{
					if(objReader.Read())
					{
						if(Convert.ToInt32(objReader["CNT"].ToString()) >=1)
						{
							bReturn = true;
						}
					}
					objReader.Close();
				}

				sqlComm.Connection.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				return bReturn;
			}
			catch (SqlException errsql)
			{
				ErrorMsg = errsql.Message;
				sqlConn.Close();
				sqlComm.Dispose();
				return false;
			}
			finally
			{}
		}

		//This Procedure returns the Max Supplier Code + 1
		public string GetUniqueNumber(string strPrefix)
		{	
			// Finds the greatest Code that starts with the prefix and returns the part after the
			// prefix. Returns '0' when no code matches, or null on SqlException. MAX on text
			// compares character by character, so codes of equal width and equal padding sort in
			// numeric order.
			string strReturn = "0";
			strSQL = "SELECT MAX(Code) As SuppCd FROM Supplier WHERE ";
			strSQL = strSQL + "LEFT(Code," + strPrefix.Length.ToString() + ")= @Prefix ";
			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);

				if(sqlComm.Connection.State != 0)
				{
					sqlComm.Connection.Close();
				}
				sqlComm.Connection.Open();
				sqlComm.Parameters.Add(new SqlParameter("@Prefix", SqlDbType.VarChar)); 
				sqlComm.Parameters["@Prefix"].Value = strPrefix;
				objReader = sqlComm.ExecuteReader();
				if(objReader.Read())
				{
					if(objReader["SuppCd"].ToString().Trim().Length > 0)
					{
						strReturn = objReader["SuppCd"].ToString();
						// The length kept is based on trimmed strings, so trailing padding is
						// dropped. For example, with prefix 'SUP' and the stored value 'SUP012
						// ', iLen is 6 - 3 = 3, and Substring(3, 3) returns '012'.
						int iLen = strReturn.Trim().Length - strPrefix.Trim().Length;
						strReturn = strReturn.Substring(strPrefix.Trim().Length, iLen);
					}
					else
						strReturn = "0";
				}
				sqlComm.Connection.Close();
				sqlComm.Dispose();
			}
			catch(SqlException errsql)
			{
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				ErrorMsg = errsql.Message.ToString();
				return null;
			}
			finally
			{}
			return strReturn;
		}

		/// <summary>
		/// Returns the name linked through NameID to the supplier with this ID, or '' when there is
		/// none; if several rows came back, the last one would be kept. It opens and closes the
		/// shared connection and replaces strSQL, sqlComm and objReader. It has no error handling
		/// of its own, so SetLock's catch handles its failures.
		/// </summary>
		private string GetSupplierName(int iSuppID)
		{
			string strName = "";
			
			strSQL = "SELECT N.Name from Supplier S, Name N where S.NameID = N.ID AND S.ID = @ID";
			sqlComm = new SqlCommand(strSQL, sqlConn);
			if(sqlComm.Connection.State != 0)
			{
				sqlComm.Connection.Close();
			}

			sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int)); 
			sqlComm.Parameters["@ID"].Value = iSuppID;

			sqlComm.Connection.Open();
			objReader = sqlComm.ExecuteReader();

			while(objReader.Read())
			{
				strName = objReader["Name"].ToString();
			}
			objReader.Close();
			sqlComm.Connection.Close();
			sqlComm.Dispose();

			return strName;
		}

		/// <summary>
		/// Writes only CostLastYear, LastChangedBy and LastChangedOn for the row with this ID,
		/// inside a transaction. LastChangedOn is stamped with the current local time rather than
		/// taken from the property. On SqlException, it rolls back, closes the connection, sets
		/// ErrorMsg and returns false.
		/// </summary>
		public bool UpdateLastYearCost()
		{
			try
			{
				//Declare a new SQL Command object
				if(sqlConn.State == ConnectionState.Open)sqlConn.Close();
				sqlConn.Open();
				//Instantiate the SQLTransaction
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				sqlComm.CommandText = "UPDATE Supplier Set CostLastYear = @CostLastYear, ";
				sqlComm.CommandText += "LastChangedBy = @LastChangedBy, ";
				sqlComm.CommandText += "LastChangedOn = @LastChangedOn Where ID = @ID";

				AddIntParameter(sqlComm, "@ID", this.ID);
				AddDblParameter(sqlComm, "@CostLastYear", this.CostLastYear);
				AddIntParameter(sqlComm, "@LastChangedBy", this.UserID);
				AddDateParameter(sqlComm, "@LastChangedOn", DateTime.Now);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				sqlTran.Commit();
				sqlComm.Dispose();
				return true;
			}
			catch (SqlException errsql)
			{
				ErrorMsg = errsql.Message.ToString();
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
			finally
			{}
		}
	}
}
