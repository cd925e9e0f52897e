/// Module Description		Contains details of any staff.
/// Pre-requisites		
/// Events handled		Initialize <br></br>
/// Dependencies		Staff Details table
/// Parameters			StaffCode, Client searchname
/// Output				Staff details table

using System;
using System.Data;
using System.Data.SqlClient;

namespace RelateAdmin
{
	/// <summary>
	/// The StaffClass sub-program stores details regarding any staff. This
	/// class could benefit from considerable refactoring.
	/// </summary>
	public partial class Staff
	{
		/// <summary>
		/// The FetchData method loads the staff record with the current ID.
		/// </summary>
		/// <returns>true if record was read correctly, otherwise false.</returns>
		public bool FetchData()
		{
			FetchStaffMandatoryData( );
			// Builds one SELECT that returns a single staff row by ID. Every lookup table is LEFT
			// JOINed, so the staff row still comes back when an address, office, grade, status or
			// cost centre is missing; those joined columns then read as null. Aliases keep apart
			// the columns that share a name: the second Address join becomes Addr21..Country2, the
			// grade columns get a G prefix (GRate11, GCost29, ...), and the two WIPAnalysis joins
			// give DefWIPCode and DefNonChWIPCode.
			strSQL = " SELECT S.PhotoFile, S.Code, S.Name, S.AddrID1, S.AddrID2,  "
				+ " S.OfficeID, S.DeptID, S.StaffType, S.PartnerID, S.ManagerID,  "
				+ " S.GradeID, S.Title, S.MailUserName, S.MailUserPassword, "
				+ " S.POPServer, S.POPPort, S.SMTPServer, S.SMTPPort,  "
				+ " S.AttachmentStore, S.AutoSendReceive, S.SaveEMailasPrivate,S.SetEMailasPrivate, S.Frequency, "
                + " S.SendMailUsingInternet, S.RepForUsingOutlook, "
				+ " S.ShowNewPhoneAlart,S.ShowNewFaxAlert,S.ShowNewDocumentAlert,S.ShowNewMemoAlert,S.ShowNewScannDocAlert, "
				+ " S.ShowNewMailAlart, S.MailTransfer, S.SMSSubscriberID, S.SMSSubscriberPwd, S.SMSCallBackNumber, "
				+ " S.KeepMail, S.AccessGrpID, S.Password, S.SendMail, "
				+ " S.ServerMailCheck, S.PhoneIPAddress, S.PhonePrefix, S.StatusID, "
				+ " S.TakeOnDate, S.LeavingDate, S.DefWIPID, S.DefNonChWIPID,  "
				+ " S.AccUnits, S.AccUnits1, S.AccUnits2, S.AccUnits3, S.AccUnits4, "
				+ " S.AccUnits5, S.AccUnits6, S.AccUnits7,S.UseWIPSetup, "
				+ " S.BudgetOn, S.BudgetCh, S.BudgetNonCh, S.UseGradeRate, "
				+ " S.RateDate, S.Rate11, S.Rate12, S.Rate13, S.Rate14, S.Rate15, "
				+ " S.Rate16, S.Rate17, S.Rate18, S.Rate19, S.Desc11, S.Desc12, "
				+ " S.Desc13, S.Desc14, S.Desc15, S.Desc16, S.Desc17, S.Desc18, "
				+ " S.Desc19, S.Cost11, S.Cost12, S.Cost13, S.Cost14, S.Cost15, "
				+ " S.Cost16, S.Cost17, S.Cost18, S.Cost19, S.Mile1, S.Tran1, "
				+ " S.Rate21, S.Rate22, S.Rate23, S.Rate24, S.Rate25, S.Rate26, "
				+ " S.Rate27, S.Rate28, S.Rate29, S.Desc21, S.Desc22, S.Desc23, "
				+ " S.Desc24, S.Desc25, S.Desc26, S.Desc27, S.Desc28, S.Desc29, "
				+ " S.Cost21, S.Cost22, S.Cost23, S.Cost24, S.Cost25, S.Cost26, "
				+ " S.Cost27, S.Cost28, S.Cost29, S.Mile2, S.Tran2, S.Qualification, "
				+ " S.QualificationDesc, S.DateOfBirth, S.MaritalStatusID, "
				+ " S.SpouseName, S.Categories, S.CategoriesDesc, S.OutOfOffice,  "
				+ " S.OutOfOfficeUntil, S.AlternativeStaffID, S.OutOfOfficeMessage,  "
				+ " S.CreatedBy, S.CreatedOn, S.LastChangedBy, S.MenuSettings,  "
				+ " S.SBarSettings, S.SBarStyle, S.GridSettings, S.AccessType,  "
				+ " S.LogMachine, S.DefItemTag, S.LastChangedOn, S.NameTitle as TitleDesc, "
				+ " S.TitleID, S.FirstName, S.MiddleName, S.LastName, "
				+ " S.Suffix, S.SuffixID, S.Gender, S.FormalSalutation, "
				+ " S.Informalsalutation, AG.Description as AccessGroupDesc, "
				+ " A.Addr11, A.Addr12, A.Addr13, A.Addr14, A.City1, "
				+ " A.County1, A.PostCode1, A.Country1, "
				+ " AA.Addr11 as Addr21, AA.Addr12 as Addr22, AA.Addr13 as Addr23, "
				+ " AA.Addr14 as Addr24, AA.City1 as City2, AA.County1 as County2, "
				+ " AA.PostCode1 as PostCode2, AA.Country1 as Country2, "
				+ " S.Phone1, S.Phone2, S.Mobile1, S.Mobile2, S.Fax, S.Email1, S.Email2, S.Web, "
				+ " S.Other1, S.Other2,  "
				+ " S.CostCentreID, S.TSAlert, S.TSFreq, S.TSTolerance,S.TSMonitoringStartDate,S.Sysadm,S.ShowTenClients,S.CallTypeID,"
				+ " CS.Code as CostCentreCode, CS.Description as CostCentreName, "
				+ " O.Description as OfficeDesc, D.Description as DeptDesc, "
				+ " SG.Description as StaffGradeDesc, SG.RateDate as GRateDate, "
				+ " SG.Rate11 as GRate11, SG.Rate12 as GRate12, SG.Rate13 as GRate13, "
				+ " SG.Rate14 as GRate14, SG.Rate15 as GRate15, SG.Rate16 as GRate16, "
				+ " SG.Rate17 as GRate17, SG.Rate18 as GRate18, SG.Rate19 as GRate19, "
				+ " SG.Desc11 as GDesc11, SG.Desc12 as GDesc12, SG.Desc13 as GDesc13, "
				+ " SG.Desc14 as GDesc14, SG.Desc15 as GDesc15, SG.Desc16 as GDesc16, "
				+ " SG.Desc17 as GDesc17, SG.Desc18 as GDesc18, SG.Desc19 as GDesc19, "
				+ " SG.Cost11 as GCost11, SG.Cost12 as GCost12, SG.Cost13 as GCost13, "
				+ " SG.Cost14 as GCost14, SG.Cost15 as GCost15, SG.Cost16 as GCost16, "
				+ " SG.Cost17 as GCost17, SG.Cost18 as GCost18, SG.Cost19 as GCost19, "
				+ " SG.Mile1 as GMile1, SG.Tran1 as GTran1, SG.Rate21 as GRate21, "
				+ " SG.Rate22 as GRate22, SG.Rate23 as GRate23, SG.Rate24 as GRate24, "
				+ " SG.Rate25 as GRate25, SG.Rate26 as GRate26, SG.Rate27 as GRate27, "
				+ " SG.Rate28 as GRate28, SG.Rate29 as GRate29, SG.Desc21 as GDesc21, "
				+ " SG.Desc22 as GDesc22, SG.Desc23 as GDesc23, SG.Desc24 as GDesc24, "
				+ " SG.Desc25 as GDesc25, SG.Desc26 as GDesc26, SG.Desc27 as GDesc27, "
				+ " SG.Desc28 as GDesc28, SG.Desc29 as GDesc29, SG.Cost21 as GCost21, "
				+ " SG.Cost22 as GCost22, SG.Cost23 as GCost23, SG.Cost24 as GCost24, "
				+ " SG.Cost25 as GCost25, SG.Cost26 as GCost26, SG.Cost27 as GCost27, "
				+ " SG.Cost28 as GCost28, SG.Cost29 as GCost29, SG.Mile2 as GMile2, "
				+ " SG.Tran2 as GTran2, SS.Description as StaffStatusDesc, "
				+ " WA.Code as DefWIPCode, WA1.Code as DefNonChWIPCode, "
				+ " MS.Description as MaritalStatusDesc "
				+ " from Staff S "
				+ " Left Join AccessGroup AG on S.AccessGrpID = AG.ID "
				+ " Left Join Address A on S.AddrID1 = A.ID "
				+ " Left Join Address AA on S.AddrID2 = AA.ID "
				+ " Left Join Office O on S.OfficeID = O.ID "
				+ " Left Join Department D on S.DeptID = D.ID"
				+ " Left Join StaffGrade SG on S.GradeID = SG.ID "
				+ " Left Join StaffStatus SS on S.StatusID = SS.ID "
				+ " Left Join WIPAnalysis WA on S.DefWIPID = WA.ID "
				+ " Left Join WIPAnalysis WA1 on S.DefNonChWIPID = WA1.ID "
				+ " Left Join CostCentre CS on S.CostCentreID = CS.ID "
				+ " Left Join MaritalStatus MS on S.MaritalStatusID = MS.ID "
				+ " Where S.ID = @ID "; 
			// Every step from here on is covered by the single catch at the end. A failed open, a
			// bad query or any failed conversion below all end in ErrorMsg being set and false
			// being returned. FetchStaffMandatoryData above sits outside this try, so exceptions
			// from it reach the caller.
			try 
			{
				// The command is built on the shared objConnection field and stored in a field,
				// not a local, as is the reader below. The SQL text comes from strSQL, which was
				// assigned just above.
				objCommand = new SqlCommand( strSQL, objConnection );
				// SqlConnection.Open throws InvalidOperationException when the connection is not
				// in the Closed state. Closing the reader later does not close the connection, so
				// an earlier call can leave it open; this check closes it so that the Open below
				// can succeed.
				if (objCommand.Connection.State != ConnectionState.Closed) 
				{
					objCommand.Connection.Close();
				}
				// Binds intID as the @ID parameter that the WHERE clause filters on. The ID must
				// be set on the object before this method is called, because it selects the row.
				AddIntParameter( objCommand, "@ID",  intID ); 
				objCommand.Connection.Open( );
				// Only the first row is read. S.ID is matched by equality, so at most one staff
				// record is expected.
				objReader = objCommand.ExecuteReader( );
				// When no row has this ID, Read returns false and none of the fields below change.
				// The method still goes on to FetchEMailData, the name lookups and return true. So
				// true here means the query ran without error, not that a record was found.
				if( objReader.Read( ) ) 
				{
					// A null column comes back as DBNull, whose ToString is an empty string, so
					// these string fields become "" instead of null. Trim strips padding such as
					// that from fixed-width char columns.
					strCode = objReader["Code"].ToString().Trim( );
					strName = objReader["Name"].ToString().Trim( );
					strStaffType = objReader["StaffType"].ToString().Trim( );
					strTitle = objReader["Title"].ToString().Trim( );
					strMailUserName = objReader["MailUserName"].ToString().Trim( );
					strMailUserPassword = objReader["MailUserPassword"].ToString( ) .Trim( );
					strPOPServer = objReader["POPServer"].ToString().Trim( );
					strSMTPServer = objReader["SMTPServer"].ToString( ) .Trim( );
					strAttachmentStore = objReader["AttachmentStore"].ToString().Trim( );
					strKeepMail = objReader["KeepMail"].ToString().Trim( );
					strPassword = objReader["Password"].ToString().Trim( );
					strSendMail = objReader["SendMail"].ToString().Trim( );
					strServerMailCheck = objReader["ServerMailCheck"].ToString( ) .Trim( );
					strPhoneIPAddress = objReader["PhoneIPAddress"].ToString( ) .Trim( );
					strDefWIPCode = objReader["DefWIPCode"].ToString().Trim( );
					strDefNonChWIPCode = objReader["DefNonChWIPCode"].ToString( ) .Trim( );
					strBudgetOn = objReader["BudgetOn"].ToString() .Trim( );
					strUseGradeRate = objReader["UseGradeRate"].ToString( ) .Trim( );
					strUseWIPSetup = objReader["UseWIPSetup"].ToString( ) .Trim( );
					strQualification = objReader["Qualification"].ToString( ) .Trim( );
					strQualificationDesc = objReader["QualificationDesc"].ToString( ) .Trim( );
					strSpouseName = objReader["SpouseName"].ToString().Trim();
					strCategories = objReader["Categories"].ToString().Trim();
					strCategoriesDesc = objReader["CategoriesDesc"].ToString().Trim();
					strOutOfOffice = objReader["OutOfOffice"].ToString( ).Trim( );
					strOutOfOfficeMessage = objReader["OutOfOfficeMessage"].ToString( ).Trim( );
					strAddr11 = objReader["Addr11"].ToString( ).Trim( );
					strAddr12 = objReader["Addr12"].ToString( ).Trim( ); 
					strAddr13 = objReader["Addr13"].ToString( ).Trim( );
					strAddr14 = objReader["Addr14"].ToString( ).Trim( );
					strCity1 = objReader["City1"].ToString( ).Trim( );
					strCounty1 = objReader["County1"].ToString( ).Trim( );
					strPostCode1 = objReader["PostCode1"].ToString( ).Trim( );
					strCountry1 = objReader["Country1"].ToString( ).Trim( );
					strAddr21 = objReader["Addr21"].ToString( ).Trim( );
					strAddr22 = objReader["Addr22"].ToString( ).Trim( );
					strAddr23 = objReader["Addr23"].ToString( ).Trim( );
					strAddr24 = objReader["Addr24"].ToString( ).Trim( );
					strCity2 = objReader["City2"].ToString( ).Trim( );
					strCounty2 = objReader["County2"].ToString( ).Trim( );
					strPostCode2 = objReader["PostCode2"].ToString( ).Trim( );
					strCountry2 = objReader["Country2"].ToString( ).Trim( );
					strPhone1 = objReader["Phone1"].ToString().Trim( );
					strPhone2 = objReader["Phone2"].ToString().Trim( );
					strMobile1 = objReader["Mobile1"].ToString().Trim( );
					strMobile2 = objReader["Mobile2"].ToString().Trim( );
					strFax = objReader["Fax"].ToString().Trim( );
					strEmail1 = objReader["Email1"].ToString( ) .Trim( );
					strEmail2 = objReader["Email2"].ToString( ) .Trim( );
					strWeb = objReader["Web"].ToString( ) .Trim( );
					strOther1 = objReader["Other1"].ToString( ) .Trim( );
					strOther2 = objReader["Other2"].ToString( ) .Trim( );
					strOfficeDesc = objReader["OfficeDesc"].ToString( ) .Trim( );
					strDeptDesc = objReader["DeptDesc"].ToString( ) .Trim( );
					strStaffGradeDesc = objReader["StaffGradeDesc"].ToString( ) .Trim( );
					strStaffStatusDesc = objReader["StaffStatusDesc"].ToString( ) .Trim( );
					strMaritalStatusDesc = objReader["MaritalStatusDesc"].ToString( ) .Trim( );
					strPhotoFile = objReader["PhotoFile"].ToString( ).Trim( );
					// Copied without Trim, so any stored padding stays in strShowNewMailAlart,
					// unlike the trimmed text fields around it.
					strShowNewMailAlart = objReader["ShowNewMailAlart"].ToString();
					strMailTransfer	= objReader["MailTransfer"].ToString( ) .Trim( );
					strSMSSubscriberID = objReader["SMSSubscriberID"].ToString( ) .Trim( );
					strSMSSubscriberPwd	= objReader["SMSSubscriberPwd"].ToString( ) .Trim( );
					strSMSCallBackNumber = objReader["SMSCallBackNumber"].ToString( ) .Trim( );
					strTitleDesc = objReader["TitleDesc"].ToString( ) .Trim( );
					strFirstName = objReader["FirstName"].ToString( ) .Trim( );
					strMiddleName = objReader["MiddleName"].ToString( ) .Trim( );
					strLastName = objReader["LastName"].ToString( ) .Trim( );
					strSuffix = objReader["Suffix"].ToString( ) .Trim( );
					strGender = objReader["Gender"].ToString( ) .Trim( );
					strFormalSalutation = objReader["FormalSalutation"].ToString( ) .Trim( );
					strInformalsalutation = objReader["InformalSalutation"].ToString( ) .Trim( );
					// The menu, status bar, grid, access type and machine settings are copied
					// exactly as stored, without Trim, so any leading or trailing spaces in these
					// values are kept.
					strMenuSettings = objReader["MenuSettings"].ToString( ) ;
					strSBarSettings = objReader["SBarSettings"].ToString( );
					strSBarStyle = objReader["SBarStyle"].ToString( );
					strGridSettings = objReader["GridSettings"].ToString( );
					strAccessType = objReader["AccessType"].ToString( );
					strLogMachine = objReader["LogMachine"].ToString( );
					strTSFreq = objReader["TSFreq"].ToString().Trim();
					strTSTolerance = objReader["TSTolerance"].ToString().Trim();
					strSysadm = objReader["Sysadm"].ToString().Trim();
					// The ShowTenClients column is stored in the field strLastTen; the names
					// differ, so search for both when changing this setting.
					strLastTen	= objReader["ShowTenClients"].ToString().Trim();
					// As with the ID conversions below, a null CallTypeID gives an empty string,
					// so the conversion is skipped and the field keeps its earlier value.
					if( objReader["CallTypeID"].ToString().Trim().Length > 0 )
						intCallTypeID = Convert.ToInt32(objReader["CallTypeID"].ToString().Trim());
					// This column is not trimmed before the length test. A null gives "" and the
					// assignment is skipped, so dtTSMonitoringStartDate keeps its previous value.
					// Otherwise the text form of the date is parsed back with the current culture.
					if (objReader["TSMonitoringStartDate"].ToString( ) .Length > 0)
						dtTSMonitoringStartDate   = Convert.ToDateTime( objReader["TSMonitoringStartDate"].ToString( ) ) ; 
					// Any exception while reading the joined access group description leaves
					// strAccessGrpDesc empty rather than failing the whole fetch.
					try 
					{
						strAccessGrpDesc = objReader["AccessGroupDesc"].ToString( ) .Trim( );
					} 
					catch 
					{
						strAccessGrpDesc="";
					}
					// An empty description, either from the catch above or from a null AccessGrpID
					// that matched no AccessGroup row, is shown as "Special". For example,
					// AccessGrpID null gives AG.Description null, then "", then "Special".
					if (strAccessGrpDesc.Length == 0)
						strAccessGrpDesc = "Special";
					// Only the exact trimmed text "Yes" turns the flag on. "yes", "Y", "True", an
					// empty string or a null all set it to false. Unlike the numeric fields, every
					// Yes/No flag is therefore reset on each fetch.
					if( objReader["AutoSendReceive"].ToString().Trim() .Length > 0 )
					{
						if( objReader["AutoSendReceive"].ToString().Trim() == "Yes" )
							boolAutoSendReceive = true;
						else
							boolAutoSendReceive = false;
					}
					else
						boolAutoSendReceive = false;
					// Same Yes/No rule: an exact case-sensitive "Yes" gives true, and anything
					// else, including null, gives false.
					if( objReader["SaveEMailasPrivate"].ToString().Trim() .Length > 0 )
					{
						if( objReader["SaveEMailasPrivate"].ToString().Trim( ) == "Yes" )
							boolSaveEMailasPrivate = true;
						else
							boolSaveEMailasPrivate = false;
					}
					else
						boolSaveEMailasPrivate = false;
					if( objReader["SetEMailasPrivate"].ToString().Trim( ).Length > 0 )
        			{
						if( objReader["SetEMailasPrivate"].ToString().Trim() == "Yes" )
							boolSetEMailasPrivate = true;
						else
							boolSetEMailasPrivate = false;
					}
					else
						boolSetEMailasPrivate = false;
					// These two settings are kept as raw trimmed text, not turned into booleans,
					// so callers compare the strings themselves.
					strSendMailUsingInternet = objReader["SendMailUsingInternet"].ToString().Trim( );
					strRepForUsingOutlook = objReader["RepForUsingOutlook"].ToString().Trim( );
					if( objReader["ShowNewPhoneAlart"].ToString().Trim( ) .Length > 0 )
					{
						if( objReader["ShowNewPhoneAlart"].ToString().Trim( ) == "Yes" )
							boolShowNewPhoneAlart = true;
						else
							boolShowNewPhoneAlart = false;
					}
					else
						boolShowNewPhoneAlart = false;
					// The ShowNewFaxAlert column fills boolShowNewFaxAlart; the two spellings
					// differ, so match them by hand when renaming. The same applies to the
					// Document, Memo and ScannDoc alerts below.
					if( objReader["ShowNewFaxAlert"].ToString().Trim( ).Length > 0 )
					{
						if( objReader["ShowNewFaxAlert"].ToString().Trim( ) == "Yes" )
							boolShowNewFaxAlart = true;
						else
							boolShowNewFaxAlart = false;
					}
					else
						boolShowNewFaxAlart = false;
					// The TSAlert flag follows the same rule as the alert flags: it is true only
					// for the exact value "Yes".
					if( objReader["TSAlert"].ToString().Trim() .Length > 0 )
					{
						if( objReader["TSAlert"].ToString().Trim( ) == "Yes" )
							boolTSAlert = true;
						else
							boolTSAlert = false;
					}
					else
						boolTSAlert = false;
					if( objReader["ShowNewDocumentAlert"].ToString().Trim() .Length > 0 )
					{
						if( objReader["ShowNewDocumentAlert"].ToString().Trim() == "Yes" )
							boolShowNewDocumentAlart = true;
						else
							boolShowNewDocumentAlart = false;
					}
					else
						boolShowNewDocumentAlart = false;
					if( objReader["ShowNewMemoAlert"].ToString().Trim() .Length > 0 )
					{
						if( objReader["ShowNewMemoAlert"].ToString().Trim() == "Yes" )
							boolShowNewMemoAlart = true;
						else
							boolShowNewMemoAlart = false;
					}
					else
						boolShowNewMemoAlart = false;
					if( objReader["ShowNewScannDocAlert"].ToString().Trim() .Length > 0 )
					{
						if( objReader["ShowNewScannDocAlert"].ToString().Trim() == "Yes" )
							boolShowNewScannDocAlart = true;
						else
							boolShowNewScannDocAlart = false;
					}
					else
						boolShowNewScannDocAlart = false;
					strPhotoFile.Trim( );
					// strPhotoFile was already trimmed when it was read, so a path made only of
					// spaces counts as empty here and takes the blank-image branch.
					if( strPhotoFile.Length > 0 )
					{
						try 
						{
							// System.Drawing.Bitmap(string) loads the image from that file path. A
							// missing file, a bad path or a non-image file throws, and the empty
							// catch swallows it. imgPhoto then keeps whatever it held before this
							// call and the fetch still succeeds.
							imgPhoto = new System.Drawing.Bitmap( strPhotoFile );
						}
						catch 
						{
						}
					}
					else
					{
						// In the empty-path branch imgPhoto always ends up holding a 1x1 bitmap
						// unless construction throws, so callers receive an image object rather
						// than null.
						try 
						{ 
							// cria uma nova imagem em branco com 1 x 1 pixel
							// An empty image is created because NULL values
							// are not allowed for the stored procedures
							imgPhoto = new System.Drawing.Bitmap( 1, 1 );
						}
						catch 
						{
						}
					}
					// Numeric and date columns follow one rule. DBNull gives "", so the conversion
					// is skipped and the field keeps its previous value, which may come from an
					// earlier fetch of another staff record. Text that is not a valid integer
					// throws FormatException and sends control to the catch, which returns false.
					if( objReader["PhonePrefix"].ToString( ).Length > 0 )
					{
						intPhonePrefix = Convert.ToInt32(objReader["PhonePrefix"].ToString( ) );
					}
					if( objReader["Frequency"].ToString( ).Length > 0 )
					{
						intFrequency = Convert.ToInt32(objReader["Frequency"].ToString( ) );
					}
					// The ports are converted with Convert.ToInt16, which allows only -32768 to
					// 32767. A stored port such as 40000 throws OverflowException and the whole
					// fetch returns false. A value such as 110 or 25 converts normally.
					if( objReader["POPPort"].ToString().Trim( ).Length > 0 )
					{
						intPOPPort = Convert.ToInt16(objReader["POPPort"].ToString( ) );
					}
					if (objReader["SMTPPort"].ToString().Trim() .Length > 0)
					{
						intSMTPPort = Convert.ToInt16( objReader["SMTPPort" ].ToString( ) ) ;
					}
					// AddrID1 and AddrID2 hold the keys of the two Address rows whose joined
					// columns filled the Addr1x and Addr2x fields above.
					if( objReader["AddrID1"].ToString( ).Length > 0 )
					{
						intAddrID1 = Convert.ToInt32(objReader["AddrID1"].ToString( ) );
					}
					if( objReader["AddrID2"].ToString( ).Length > 0 )
					{
						intAddrID2 = Convert.ToInt32(objReader["AddrID2"].ToString( ) );
					}
					if( objReader["OfficeID"].ToString( ).Length > 0 )
					{
						intOfficeID = Convert.ToInt32(objReader["OfficeID"].ToString( ) );
					}
					if( objReader["DeptID"].ToString( ).Length > 0 )
					{
						intDeptID = Convert.ToInt32(objReader["DeptID"].ToString( ) );
					}
					// PartnerID and ManagerID are needed again after the reader closes, when they
					// are passed to GetStaffName to fill the partner and manager names.
					if( objReader["PartnerID"].ToString().Length > 0 )
					{
						intPartnerID = Convert.ToInt32(objReader["PartnerID"].ToString( ) );
					}
					if (objReader["ManagerID"].ToString( ).Length > 0)
					{
						intManagerID = Convert.ToInt32(objReader["ManagerID"].ToString( ) );
					}
					if( objReader["GradeID"].ToString( ).Length > 0 )
					{
						intGradeID = Convert.ToInt32(objReader["GradeID"].ToString( ) );
					}
					if( objReader["AccessGrpID"].ToString( ).Length > 0 )
					{
						intAccessGrpID = Convert.ToInt32(objReader["AccessGrpID"].ToString( ) );
					}
					if( objReader["StatusID"].ToString( ).Length > 0 )
					{
						intStatusID = Convert.ToInt32(objReader["StatusID"].ToString( ) );
					}
					if( objReader["MaritalStatusID"].ToString( ).Length > 0 )
					{
						intMaritalStatusID = Convert.ToInt32(objReader["MaritalStatusID"].ToString( ) );
					}
					if( objReader["DefWIPID"].ToString( ).Length > 0 )
					{
						intDefWIPID = Convert.ToInt32(objReader["DefWIPID"].ToString( ) );
					}
					if( objReader["DefNonChWIPID"].ToString( ).Length > 0 )
					{
						intDefNonChWIPID = Convert.ToInt32(objReader["DefNonChWIPID"].ToString( ) );
					}
					// These three IDs go through Convert.ToInt16 rather than ToInt32. An ID above
					// 32767 overflows, and the method returns false with the fields assigned so
					// far already changed.
					if( objReader["AlternativeStaffID"].ToString().Trim() .Length > 0 )
					{
						intAlternativeStaffID = Convert.ToInt16(objReader["AlternativeStaffID"].ToString( ) );
					}
					if( objReader["CreatedBy"].ToString().Trim( ).Length > 0 )
					{
						intCreatedBy = Convert.ToInt16(objReader["CreatedBy"].ToString( ) );
					}
					if( objReader["LastChangedBy"].ToString().Trim() .Length > 0 )
					{
						intLastChangedBy = Convert.ToInt16(objReader["LastChangedBy"].ToString( ) );
					}
					if( objReader["TitleID"].ToString( ).Length > 0 )
					{
						intTitleID = Convert.ToInt32(objReader["TitleID"].ToString( ) );
					}
					if( objReader["SuffixID"].ToString( ).Length > 0 )
					{
						intSuffixID = Convert.ToInt32(objReader["SuffixID"].ToString( ) );
					}
					if( objReader["DefItemTag"].ToString( ).Length > 0 )
					{
						intDefItemTag = Convert.ToInt32(objReader["DefItemTag"].ToString( ) );
					}
					// Dates are read through their string form. DateTime.ToString and
					// Convert.ToDateTime both use the current culture, so the text parses back in
					// the same culture; a null date leaves the field unchanged.
					if( objReader["TakeOnDate"].ToString( ).Length > 0 )
					{
						dtTakeOnDate = Convert.ToDateTime( objReader["TakeOnDate"].ToString( ) );
					}
					if( objReader["LeavingDate"].ToString( ).Length > 0 )
					{
						dtLeavingDate = Convert.ToDateTime( objReader["LeavingDate"].ToString( ) );
					}
					if( objReader["DateOfBirth"].ToString( ).Length > 0 )
					{
						dtDateOfBirth = Convert.ToDateTime( objReader["DateOfBirth"].ToString( ) );
					}
					if( objReader["OutOfOfficeUntil"].ToString( ).Length > 0 )
					{
						dtOutOfOfficeUntil = Convert.ToDateTime( objReader["OutOfOfficeUntil"].ToString( ) );
					}
					if( objReader["CreatedOn"].ToString( ).Length > 0 )
					{
						dtCreatedOn = Convert.ToDateTime( objReader["CreatedOn"].ToString( ) );
					}
					if( objReader["LastChangedOn"].ToString( ).Length > 0 )
					{
						dtLastChangedOn = Convert.ToDateTime( objReader["LastChangedOn"].ToString( ) );
					}
					if( objReader["AccUnits"].ToString( ).Length > 0 )
					{
						dblAccUnits = Convert.ToDouble( objReader["AccUnits"].ToString( ) );
					}
					if( objReader["AccUnits1"].ToString( ).Length > 0 )
					{
						dblAccUnits1 = Convert.ToDouble( objReader["AccUnits1"].ToString( ) );
					}
					if( objReader["AccUnits2"].ToString( ).Length > 0 )
					{
						dblAccUnits2 = Convert.ToDouble( objReader["AccUnits2"].ToString( ) );
					}
					if( objReader["AccUnits3"].ToString( ).Length > 0 )
					{
						dblAccUnits3 = Convert.ToDouble( objReader["AccUnits3"].ToString( ) );
					}
					if( objReader["AccUnits4"].ToString( ).Length > 0 )
					{
						dblAccUnits4 = Convert.ToDouble( objReader["AccUnits4"].ToString( ) );
					}
					if( objReader["AccUnits5"].ToString( ).Length > 0 )
					{
						dblAccUnits5 = Convert.ToDouble( objReader["AccUnits5"].ToString( ) );
					}
					if( objReader["AccUnits6"].ToString( ).Length > 0 )
					{
						dblAccUnits6 = Convert.ToDouble( objReader["AccUnits6"].ToString( ) );
					}
					if (objReader["AccUnits7"].ToString( ).Length > 0)
					{
						dblAccUnits7 = Convert.ToDouble( objReader["AccUnits7"].ToString( ) );
					}
					if( objReader["BudgetCh"].ToString( ).Length > 0 )
					{
						dblBudgetCh = Convert.ToDouble( objReader["BudgetCh"].ToString( ) );
					}
					if( objReader["BudgetNonCh"].ToString( ).Length > 0 )
					{
						dblBudgetNonCh = Convert.ToDouble( objReader["BudgetNonCh"].ToString( ) );
					}
					// The choice is made on strUseGradeRate, which was trimmed when read. An exact
					// "Yes" takes descriptions, rates, costs, mileage and transport values from
					// the joined StaffGrade row, in the G-prefixed columns. Any other value takes
					// the staff row's own columns. For example, "Yes" with GradeID 3 copies
					// StaffGrade 3's Rate11 into dblRate11.
					if( strUseGradeRate == "Yes" )
					{
						// If UseGradeRate is "Yes" but GradeID matches no StaffGrade row, the left
						// join yields nulls. Every description becomes "", while the rate, cost
						// and date fields skip conversion and keep their previous values.
						strDesc11 = objReader["GDesc11"].ToString( ).Trim( );
						strDesc12 = objReader["GDesc12"].ToString( ).Trim( );
						strDesc13 = objReader["GDesc13"].ToString( ).Trim( );
						strDesc14 = objReader["GDesc14"].ToString( ).Trim( );
						strDesc15 = objReader["GDesc15"].ToString( ).Trim( );
						strDesc16 = objReader["GDesc16"].ToString( ).Trim( );
						strDesc17 = objReader["GDesc17"].ToString( ).Trim( );
						strDesc18 = objReader["GDesc18"].ToString( ).Trim( );
						strDesc19 = objReader["GDesc19"].ToString( ).Trim( );
						strDesc21 = objReader["GDesc21"].ToString( ).Trim( );
						strDesc22 = objReader["GDesc22"].ToString( ).Trim( );
						strDesc23 = objReader["GDesc23"].ToString( ).Trim( );
						strDesc24 = objReader["GDesc24"].ToString( ).Trim( );
						strDesc25 = objReader["GDesc25"].ToString( ).Trim( );
						strDesc26 = objReader["GDesc26"].ToString( ).Trim( );
						strDesc27 = objReader["GDesc27"].ToString( ).Trim( );
						strDesc28 = objReader["GDesc28"].ToString( ).Trim( );
						strDesc29 = objReader["GDesc29"].ToString( ).Trim( );
						// The grade's own RateDate, aliased GRateDate, replaces the staff
						// RateDate, so dtRateDate always describes the same source as the rates
						// loaded with it.
						if( objReader["GRateDate"].ToString( ).Length > 0 )
						{
							dtRateDate = Convert.ToDateTime(objReader["GRateDate"].ToString( ) );
						}
						if( objReader["GRate11"].ToString( ).Length > 0 )
						{
							dblRate11 = Convert.ToDouble( objReader["GRate11"].ToString( ) );
						}
						if( objReader["GRate12"].ToString( ).Length > 0 )
						{
							dblRate12 = Convert.ToDouble( objReader["GRate12"].ToString( ) );
						}
						if( objReader["GRate13"].ToString( ).Length > 0 )
						{
							dblRate13 = Convert.ToDouble( objReader["GRate13"].ToString( ) );
						}
						if( objReader["GRate14"].ToString( ).Length > 0 )
						{
							dblRate14 = Convert.ToDouble( objReader["GRate14"].ToString( ) );
						}
						if( objReader["GRate15"].ToString( ).Length > 0 )
						{
							dblRate15 = Convert.ToDouble( objReader["GRate15"].ToString( ) );
						}
						if( objReader["GRate16"].ToString( ).Length > 0 )
						{
							dblRate16 = Convert.ToDouble( objReader["GRate16"].ToString( ) );
						}
						if( objReader["GRate17"].ToString( ).Length > 0 )
						{
							dblRate17 = Convert.ToDouble( objReader["GRate17"].ToString( ) );
						}
						if( objReader["GRate18"].ToString( ).Length > 0 )
						{
							dblRate18 = Convert.ToDouble( objReader["GRate18"].ToString( ) );
						}
						if( objReader["GRate19"].ToString( ).Length > 0 )
						{
							dblRate19 = Convert.ToDouble( objReader["GRate19"].ToString( ) );
						}
						if( objReader["GCost11"].ToString( ).Length > 0 )
						{
							dblCost11 = Convert.ToDouble( objReader["GCost11"].ToString( ) );
						}
						if( objReader["GCost12"].ToString( ).Length > 0 )
						{
							dblCost12 = Convert.ToDouble( objReader["GCost12"].ToString( ) );
						}
						if( objReader["GCost13"].ToString( ).Length > 0 )
						{
							dblCost13 = Convert.ToDouble( objReader["GCost13"].ToString( ) );
						}
						if( objReader["GCost14"].ToString( ).Length > 0 )
						{
							dblCost14 = Convert.ToDouble( objReader["GCost14"].ToString( ) );
						}
						if( objReader["GCost15"].ToString( ).Length > 0 )
						{
							dblCost15 = Convert.ToDouble( objReader["GCost15"].ToString( ) );
						}
						if( objReader["GCost16"].ToString( ).Length > 0 )
						{
							dblCost16 = Convert.ToDouble( objReader["GCost16"].ToString( ) );
						}
						if( objReader["GCost17"].ToString( ).Length > 0 )
						{
							dblCost17 = Convert.ToDouble( objReader["GCost17"].ToString( ) );
						}
						if( objReader["GCost18"].ToString( ).Length > 0 )
						{
							dblCost18 = Convert.ToDouble( objReader["GCost18"].ToString( ) );
						}
						if( objReader["GCost19"].ToString( ).Length > 0 )
						{
							dblCost19 = Convert.ToDouble( objReader["GCost19"].ToString( ) );
						}
						// Mile1 and Tran1 close the first band of grade values (Rate11 to 19 and
						// Cost11 to 19). The second band, Rate21 to 29, Cost21 to 29, Mile2 and
						// Tran2, repeats the same pattern below.
						if( objReader["GMile1"].ToString( ).Length > 0 )
						{
							dblMile1 = Convert.ToDouble( objReader["GMile1"].ToString( ) );
						}
						if( objReader["GTran1"].ToString( ).Length > 0 )
						{
							dblTran1 = Convert.ToDouble( objReader["GTran1"].ToString( ) );
						}
						if( objReader["GRate21"].ToString( ).Length > 0 )
						{
							dblRate21 = Convert.ToDouble( objReader["GRate21"].ToString( ) );
						}
						if( objReader["GRate22"].ToString( ).Length > 0 )
						{
							dblRate22 = Convert.ToDouble( objReader["GRate22"].ToString( ) );
						}
						if( objReader["GRate23"].ToString( ).Length > 0 )
						{
							dblRate23 = Convert.ToDouble( objReader["GRate23"].ToString( ) );
						}
						if( objReader["GRate24"].ToString( ).Length > 0 )
						{
							dblRate24 = Convert.ToDouble( objReader["GRate24"].ToString( ) );
						}
						if( objReader["GRate25"].ToString( ).Length > 0 )
						{
							dblRate25 = Convert.ToDouble( objReader["GRate25"].ToString( ) );
						}
						if( objReader["GRate26"].ToString( ).Length > 0 )
						{
							dblRate26 = Convert.ToDouble( objReader["GRate26"].ToString( ) );
						}
						if( objReader["GRate27"].ToString( ).Length > 0 )
						{
							dblRate27 = Convert.ToDouble( objReader["GRate27"].ToString( ) );
						}
						if( objReader["GRate28"].ToString( ).Length > 0 )
						{
							dblRate28 = Convert.ToDouble( objReader["GRate28"].ToString( ) );
						}
						if( objReader["GRate29"].ToString( ).Length > 0 )
						{
							dblRate29 = Convert.ToDouble( objReader["GRate29"].ToString( ) );
						}
						if( objReader["GCost21"].ToString( ).Length > 0 )
						{
							dblCost21 = Convert.ToDouble( objReader["GCost21"].ToString( ) );
						}
						if( objReader["GCost22"].ToString( ).Length > 0 )
						{
							dblCost22 = Convert.ToDouble( objReader["GCost22"].ToString( ) );
						}
						if( objReader["GCost23"].ToString( ).Length > 0 )
						{
							dblCost23 = Convert.ToDouble( objReader["GCost23"].ToString( ) );
						}
						if( objReader["GCost24"].ToString( ).Length > 0 )
						{
							dblCost24 = Convert.ToDouble( objReader["GCost24"].ToString( ) );
						}
						if( objReader["GCost25"].ToString( ).Length > 0 )
						{
							dblCost25 = Convert.ToDouble( objReader["GCost25"].ToString( ) );
						}
						if( objReader["GCost26"].ToString( ).Length > 0 )
						{
							dblCost26 = Convert.ToDouble( objReader["GCost26"].ToString( ) );
						}
						if( objReader["GCost27"].ToString( ).Length > 0 )
						{
							dblCost27 = Convert.ToDouble( objReader["GCost27"].ToString( ) );
						}
						if( objReader["GCost28"].ToString( ).Length > 0 )
						{
							dblCost28 = Convert.ToDouble( objReader["GCost28"].ToString( ) );
						}
						if( objReader["GCost29"].ToString( ).Length > 0 )
						{
							dblCost29 = Convert.ToDouble( objReader["GCost29"].ToString( ) );
						}
						if( objReader["GMile2"].ToString( ).Length > 0 )
						{
							dblMile2 = Convert.ToDouble( objReader["GMile2"].ToString( ) );
						}
						if( objReader["GTran2"].ToString( ).Length > 0 )
						{
							dblTran2 = Convert.ToDouble( objReader["GTran2"].ToString( ) );
						}
					}
					else
					{
						// The staff row's own descriptions are used here. Like every string field
						// they become "" when null, so a blank description overwrites any earlier
						// text, whereas blank numbers do not.
						strDesc11 = objReader["Desc11"].ToString( ).Trim( );
						strDesc12 = objReader["Desc12"].ToString( ).Trim( );
						strDesc13 = objReader["Desc13"].ToString( ).Trim( );
						strDesc14 = objReader["Desc14"].ToString( ).Trim( );
						strDesc15 = objReader["Desc15"].ToString( ).Trim( );
						strDesc16 = objReader["Desc16"].ToString( ).Trim( );
						strDesc17 = objReader["Desc17"].ToString( ).Trim( );
						strDesc18 = objReader["Desc18"].ToString( ).Trim( );
						strDesc19 = objReader["Desc19"].ToString( ).Trim( );
						strDesc21 = objReader["Desc21"].ToString( ).Trim( );
						strDesc22 = objReader["Desc22"].ToString( ).Trim( );
						strDesc23 = objReader["Desc23"].ToString( ).Trim( );
						strDesc24 = objReader["Desc24"].ToString( ).Trim( );
						strDesc25 = objReader["Desc25"].ToString( ).Trim( );
						strDesc26 = objReader["Desc26"].ToString( ).Trim( );
						strDesc27 = objReader["Desc27"].ToString( ).Trim( );
						strDesc28 = objReader["Desc28"].ToString( ).Trim( );
						strDesc29 = objReader["Desc29"].ToString( ).Trim( );
						// In the staff-own branch the rates, costs and date go through the same
						// null test: a null column leaves the matching field as it was.
						if( objReader["RateDate"].ToString( ).Length > 0 )
						{
							dtRateDate = Convert.ToDateTime(objReader["RateDate"].ToString( ) );
						}
						if( objReader["Rate11"].ToString( ).Length > 0 )
						{
							dblRate11 = Convert.ToDouble( objReader["Rate11"].ToString( ) );
						}
						if( objReader["Rate12"].ToString( ).Length > 0 )
						{
							dblRate12 = Convert.ToDouble( objReader["Rate12"].ToString( ) );
						}
						if( objReader["Rate13"].ToString( ).Length > 0 )
						{
							dblRate13 = Convert.ToDouble( objReader["Rate13"].ToString( ) );
						}
						if( objReader["Rate14"].ToString( ).Length > 0 )
						{
							dblRate14 = Convert.ToDouble( objReader["Rate14"].ToString( ) );
						}
						if( objReader["Rate15"].ToString( ).Length > 0 )
						{
							dblRate15 = Convert.ToDouble( objReader["Rate15"].ToString( ) );
						}
						if( objReader["Rate16"].ToString( ).Length > 0 )
						{
							dblRate16 = Convert.ToDouble( objReader["Rate16"].ToString( ) );
						}
						if( objReader["Rate17"].ToString( ).Length > 0 )
						{
							dblRate17 = Convert.ToDouble( objReader["Rate17"].ToString( ) );
						}
						if( objReader["Rate18"].ToString( ).Length > 0 )
						{
							dblRate18 = Convert.ToDouble( objReader["Rate18"].ToString( ) );
						}
						if( objReader["Rate19"].ToString( ).Length > 0 )
						{
							dblRate19 = Convert.ToDouble( objReader["Rate19"].ToString( ) );
						}
						if( objReader["Cost11"].ToString( ).Length > 0 )
						{
							dblCost11 = Convert.ToDouble( objReader["Cost11"].ToString( ) );
						}
						if( objReader["Cost12"].ToString( ).Length > 0 )
						{
							dblCost12 = Convert.ToDouble( objReader["Cost12"].ToString( ) );
						}
						if( objReader["Cost13"].ToString( ).Length > 0 )
						{
							dblCost13 = Convert.ToDouble( objReader["Cost13"].ToString( ) );
						}
						if( objReader["Cost14"].ToString( ).Length > 0 )
						{
							dblCost14 = Convert.ToDouble( objReader["Cost14"].ToString( ) );
						}
						if( objReader["Cost15"].ToString( ).Length > 0 )
						{
							dblCost15 = Convert.ToDouble( objReader["Cost15"].ToString( ) );
						}
						if( objReader["Cost16"].ToString( ).Length > 0 )
						{
							dblCost16 = Convert.ToDouble( objReader["Cost16"].ToString( ) );
						}
						if( objReader["Cost17"].ToString( ).Length > 0 )
						{
							dblCost17 = Convert.ToDouble( objReader["Cost17"].ToString( ) );
						}
						if( objReader["Cost18"].ToString( ).Length > 0 )
						{
							dblCost18 = Convert.ToDouble( objReader["Cost18"].ToString( ) );
						}
						if( objReader["Cost19"].ToString( ).Length > 0 )
						{
							dblCost19 = Convert.ToDouble( objReader["Cost19"].ToString( ) );
						}
						if( objReader["Mile1"].ToString( ).Length > 0 )
						{
							dblMile1 = Convert.ToDouble( objReader["Mile1"].ToString( ) );
						}
						if( objReader["Tran1"].ToString( ).Length > 0 )
						{
							dblTran1 = Convert.ToDouble( objReader["Tran1"].ToString( ) );
						}
						if( objReader["Rate21"].ToString( ).Length > 0 )
						{
							dblRate21 = Convert.ToDouble( objReader["Rate21"].ToString( ) );
						}
						if( objReader["Rate22"].ToString( ).Length > 0 )
						{
							dblRate22 = Convert.ToDouble( objReader["Rate22"].ToString( ) );
						}
						if( objReader["Rate23"].ToString( ).Length > 0 )
						{
							dblRate23 = Convert.ToDouble( objReader["Rate23"].ToString( ) );
						}
						if( objReader["Rate24"].ToString( ).Length > 0 )
						{
							dblRate24 = Convert.ToDouble( objReader["Rate24"].ToString( ) );
						}
						if( objReader["Rate25"].ToString( ).Length > 0 )
						{
							dblRate25 = Convert.ToDouble( objReader["Rate25"].ToString( ) );
						}
						if( objReader["Rate26"].ToString( ).Length > 0 )
						{
							dblRate26 = Convert.ToDouble( objReader["Rate26"].ToString( ) );
						}
						if( objReader["Rate27"].ToString( ).Length > 0 )
						{
							dblRate27 = Convert.ToDouble( objReader["Rate27"].ToString( ) );
						}
						if( objReader["Rate28"].ToString( ).Length > 0 )
						{
							dblRate28 = Convert.ToDouble( objReader["Rate28"].ToString( ) );
						}
						if( objReader["Rate29"].ToString( ).Length > 0 )
						{
							dblRate29 = Convert.ToDouble( objReader["Rate29"].ToString( ) );
						}
						if( objReader["Cost21"].ToString( ).Length > 0 )
						{
							dblCost21 = Convert.ToDouble( objReader["Cost21"].ToString( ) );
						}
						if( objReader["Cost22"].ToString( ).Length > 0 )
						{
							dblCost22 = Convert.ToDouble( objReader["Cost22"].ToString( ) );
						}
						if( objReader["Cost23"].ToString( ).Length > 0 )
						{
							dblCost23 = Convert.ToDouble( objReader["Cost23"].ToString( ) );
						}
						if( objReader["Cost24"].ToString( ).Length > 0 )
						{
							dblCost24 = Convert.ToDouble( objReader["Cost24"].ToString( ) );
						}
						if( objReader["Cost25"].ToString( ).Length > 0 )
						{
							dblCost25 = Convert.ToDouble( objReader["Cost25"].ToString( ) );
						}
						if( objReader["Cost26"].ToString( ).Length > 0 )
						{
							dblCost26 = Convert.ToDouble( objReader["Cost26"].ToString( ) );
						}
						if( objReader["Cost27"].ToString( ).Length > 0 )
						{
							dblCost27 = Convert.ToDouble( objReader["Cost27"].ToString( ) );
						}
						if( objReader["Cost28"].ToString( ).Length > 0 )
						{
							dblCost28 = Convert.ToDouble( objReader["Cost28"].ToString( ) );
						}
						if( objReader["Cost29"].ToString( ).Length > 0 )
						{
							dblCost29 = Convert.ToDouble( objReader["Cost29"].ToString( ) );
						}
						if( objReader["Mile2"].ToString( ).Length > 0 )
						{
							dblMile2 = Convert.ToDouble( objReader["Mile2"].ToString( ) );
						}
						if( objReader["Tran2"].ToString( ).Length > 0 )
						{
							dblTran2 = Convert.ToDouble( objReader["Tran2"].ToString( ) );
						}
					}
					// CostCentreID follows the integer rule above. The code and name come from the
					// CostCentre left join and read as "" when the ID is null or has no match.
					if( objReader["CostCentreID"].ToString( ).Length > 0 )
					{
						intCostCentreID = Convert.ToInt32(objReader["CostCentreID"].ToString( ) );
					}
					strCostCentreCode = objReader["CostCentreCode"].ToString( ) .Trim( );
					strCostCentreName = objReader["CostCentreName"].ToString( ) .Trim( ); 
					}
				// FetchEMailData runs whether or not a row was found, and it runs while objReader
				// is still open, before it is closed.
				FetchEMailData();
				// Closing the reader and disposing the command happen only on the success path.
				// The catch below does neither, and the connection itself is left open for the
				// check at the start of the next call.
				objReader.Close( );
				objCommand.Dispose( );
				// GetStaffName is given the IDs loaded above. If no row was found, or PartnerID or
				// ManagerID was null, it receives whatever the field held before this call.
				strPartnerName = GetStaffName(intPartnerID);
				strManagerName = GetStaffName(intManagerID);
				return true;
			}
			catch( System.Exception myException )
			{
				// Exception.ToString includes the type, the message and the stack trace. Fields
				// assigned before the failure keep their new values, so after false the object may
				// hold a partly loaded record.
				ErrorMsg =  myException.ToString( ); 
				// The error type "System" goes with ErrorMsg, so callers can tell that this
				// failure came from an exception rather than from a validation message.
				strErrType = "System";
				return false;
			}
		}
	}
}
