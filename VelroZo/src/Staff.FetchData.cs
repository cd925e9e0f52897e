/*
 * Loads the staff row picked by the intID field into this Staff object through one joined query,
 * converting each column by its own rule. FetchData calls FetchStaffMandatoryData first, then runs
 * the query through the shared strSQL, objCommand, objConnection and objReader fields and copies
 * the first row. UseGradeRate decides whether rates, costs and descriptions come from the grade or
 * from the staff member's own columns. FetchEMailData then runs, the reader is closed, and partner
 * and manager names are looked up from the loaded IDs. intID and objConnection must be set
 * beforehand, and nothing resets fields between loads.
 */
namespace VelroZo
{
	using System;
    using System.Data;
    using System.Drawing;
    using System.Data.SqlClient;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

	public partial class Staff
    {
        /// <summary>
        /// Loads the staff row whose ID is intID into this object's fields, then resolves partner
        /// and manager names. Returns true when the query and loading finish without an exception,
        /// even when no row matches; in that case the fields keep whatever values they held before.
        /// Any exception is caught, its full text goes to ErrorMsg, strErrType becomes "System",
        /// and the method returns false.
        /// </summary>
        public bool FetchData() 
        {

        // This runs before the main query. The fields it sets are not reset here, so anything it
        // loads stays in place if the main row is missing.
        this.FetchStaffMandatoryData();
        // Every table is joined with LEFT JOIN, so a staff row with a missing or dangling address,
        // office, grade, status, WIP, cost centre or marital status ID still comes back. In that
        // case the joined columns are DBNull and read as empty strings below. Grade columns get a
        // G prefix (GRate11, GCost11 and so on) and the second address gets its own aliases
        // (Addr21 and so on), so each reader name below maps to a single column.
        strSQL = "SELECT S.PhotoFile, S.Code, S.Name,S.UserEMail, S.AddrID1, S.AddrID2, S.OfficeID, S.DeptID, "
            + "S.StaffType, S.PartnerID, S.ManagerID, S.GradeID, S.Title, S.MailUserName, "
            + "S.MailUserPassword, S.POPServer, S.POPPort, S.SMTPServer, S.SMTPPort, S.AttachmentStore, S.AutoSendReceive, "
            + "S.SaveEMailasPrivate,S.SetEMailasPrivate, "
            + "S.Frequency, S.SendMailUsingInternet,S.SpellOption,"
			+"S.CommTypeMandatory,S.CommStatusMandatory,S.CommFolderIDMandatory,S.CommClientMandatory,"
			+"S.CommSubContactMandatory,S.CommJobMandatory,"
			+"S.AutoUpdateContactEMail,S.SendReceipt, S.RepForUsingOutlook, "
            + "S.ShowNewPhoneAlart,S.ShowNewBooksInAlart,S.ShowNewFaxAlert,S.ShowNewDocumentAlert,"
            + "S.ShowNewMemoAlert,S.ShowNewScannDocAlert, "
            +"S.ShowNewMailAlart, S.MailTransfer, S.SMSSubscriberID, S.SMSSubscriberPwd, S.SMSCallBackNumber, "
            +"S.KeepMail, S.AccessGrpID, S.EncrptPass,S.PassSalt,S.Password, S.SendMail, "
            + "S.ServerMailCheck, S.PhoneIPAddress, S.PhonePrefix, S.StatusID, S.TakeOnDate, "
            + "S.LeavingDate, S.DefWIPID, S.DefNonChWIPID, S.AccUnits, S.AccUnits1, S.AccUnits2, S.AccUnits3, "
            + "S.AccUnits4, S.AccUnits5, S.AccUnits6, S.AccUnits7,S.UseWIPSetup, S.BudgetOn, "
            + "S.BudgetCh, S.BudgetNonCh, S.UseGradeRate, S.RateDate, S.Rate11, S.Rate12, S.Rate13, S.Rate14, "
            + "S.Rate15, S.Rate16, S.Rate17, S.Rate18, S.Rate19, S.Desc11, S.Desc12, S.Desc13, S.Desc14, S.Desc15, "
            + "S.Desc16, S.Desc17, S.Desc18, S.Desc19, S.Cost11, S.Cost12, S.Cost13, S.Cost14, S.Cost15, S.Cost16, "
            + "S.Cost17, S.Cost18, S.Cost19, S.Mile1, S.Tran1, S.Rate21, S.Rate22, S.Rate23, S.Rate24, S.Rate25, "
            + "S.Rate26, S.Rate27, S.Rate28, S.Rate29, S.Desc21, S.Desc22, S.Desc23, S.Desc24, S.Desc25, S.Desc26, "
            + "S.Desc27, S.Desc28, S.Desc29, S.Cost21, S.Cost22, S.Cost23, S.Cost24, S.Cost25, S.Cost26, S.Cost27, "
            + "S.Cost28, S.Cost29, S.Mile2, S.Tran2, S.Qualification,S.QualificationDesc, S.DateOfBirth, S.MaritalStatusID, S.SpouseName, S.Categories, "
            + "S.CategoriesDesc, S.OutOfOffice, S.OutOfOfficeUntil, S.AlternativeStaffID, S.OutOfOfficeSubject,"
            + "S.OutOfOfficeMessage, S.CreatedBy, S.CreatedOn, S.LastChangedBy, S.MenuSettings, "
            + "S.SBarSettings3, S.SBarStyle, S.GridSettings2, S.AccessType, S.LogMachine, S.DefItemTag, "
            + "S.LastChangedOn, S.NameTitle as TitleDesc, S.TitleID, S.FirstName, S.MiddleName, S.LastName, S.Suffix, S.SuffixID, "
            + "S.Gender, S.FormalSalutation, S.Informalsalutation, AG.Description as AccessGroupDesc, "
            + "A.Addr11, A.Addr12, A.Addr13, A.Addr14, A.City1, A.County1, A.PostCode1, A.Country1, "
            + "AA.Addr11 as Addr21, AA.Addr12 as Addr22, AA.Addr13 as Addr23, AA.Addr14 as Addr24, "
            + "AA.City1 as City2, AA.County1 as County2, AA.PostCode1 as PostCode2, "
            + "AA.Country1 as Country2, S.Phone1, S.Phone2, S.Mobile1, S.Mobile2, S.Fax, "
            + "S.Email1, S.Email2, S.Web, S.Other1, S.Other2, "
            + " S.CostCentreID, S.TSAlert,S.TSMPassedunits,S.StartFinishTime,S.ApprovalLevel,S.ApproveOtherBills, S.TSFreq, S.TSTolerance, "
            + "S.TSMonitoringStartDate, S.Sysadm, S.ShowTenClients, S.CallTypeID, "
            + "S.HolidayEntitlement, S.StudyLeaveEntitlement, S.ExamLeaveEntitlement, S.UDLeave1Entitlement, "
            + "S.UDLeave2Entitlement, S.UDLeave3Entitlement, S.UDLeave4Entitlement, S.UDLeave5Entitlement, "
            + "S.PHolidayEntitlement, S.TOILCarriedFwd, S.DefClientFolderID, S.DefSupplierFolderID, "
            + "CS.Code as CostCentreCode, CS.Description as CostCentreName, "
            + "O.Description as OfficeDesc, D.Description as DeptDesc, SG.Description as StaffGradeDesc, "
            + "SG.RateDate as GRateDate, SG.Rate11 as GRate11, SG.Rate12 as GRate12, SG.Rate13 as GRate13, "
            + "SG.Rate14 as GRate14, SG.Rate15 as GRate15, SG.Rate16 as GRate16, SG.Rate17 as GRate17, "
            + "SG.Rate18 as GRate18, SG.Rate19 as GRate19, SG.Desc11 as GDesc11, SG.Desc12 as GDesc12, "
            + "SG.Desc13 as GDesc13, SG.Desc14 as GDesc14, SG.Desc15 as GDesc15, SG.Desc16 as GDesc16, "
            + "SG.Desc17 as GDesc17, SG.Desc18 as GDesc18, SG.Desc19 as GDesc19, SG.Cost11 as GCost11, "
            + "SG.Cost12 as GCost12, SG.Cost13 as GCost13, SG.Cost14 as GCost14, SG.Cost15 as GCost15, "
            + "SG.Cost16 as GCost16, SG.Cost17 as GCost17, SG.Cost18 as GCost18, SG.Cost19 as GCost19, "
            + "SG.Mile1 as GMile1, SG.Tran1 as GTran1, SG.Rate21 as GRate21, SG.Rate22 as GRate22, "
            + "SG.Rate23 as GRate23, SG.Rate24 as GRate24, SG.Rate25 as GRate25, SG.Rate26 as GRate26, "
            + "SG.Rate27 as GRate27, SG.Rate28 as GRate28, SG.Rate29 as GRate29, SG.Desc21 as GDesc21, "
            + "SG.Desc22 as GDesc22, SG.Desc23 as GDesc23, SG.Desc24 as GDesc24, SG.Desc25 as GDesc25, "
            + "SG.Desc26 as GDesc26, SG.Desc27 as GDesc27, SG.Desc28 as GDesc28, SG.Desc29 as GDesc29, "
            + "SG.Cost21 as GCost21, SG.Cost22 as GCost22, SG.Cost23 as GCost23, SG.Cost24 as GCost24, "
            + "SG.Cost25 as GCost25, SG.Cost26 as GCost26, SG.Cost27 as GCost27, SG.Cost28 as GCost28, "
            + "SG.Cost29 as GCost29, SG.Mile2 as GMile2, SG.Tran2 as GTran2, "
            + "SS.Description as StaffStatusDesc, WA.Code as DefWIPCode, WA1.Code as DefNonChWIPCode, "
            + "MS.Description as MaritalStatusDesc,S.SkypeId,S.DefJobCode," +
            "S.QuotesAlert,S.ChangeAMLDtls,S.ChangeEngagementLetterDtls," +
            "S.ChangeQuoteLetterDtls,S.SIP9Category,S.FooterText,S.FooterTextHTML,S.UseIndividualFooter,S.InboxDir,S.EmailRecipientDeliveryReceipt,S.ReadReceipt "
			+ "from Staff S Left Join AccessGroup AG on S.AccessGrpID = AG.ID "
            + "Left Join Address A on S.AddrID1 = A.ID "
            + "Left Join Address AA on S.AddrID2 = AA.ID "
            + "Left Join Office O on S.OfficeID = O.ID "
            + "Left Join Department D on S.DeptID = D.ID "
            + "Left Join StaffGrade SG on S.GradeID = SG.ID "
            + "Left Join StaffStatus SS on S.StatusID = SS.ID "
            + "Left Join WIPAnalysis WA on S.DefWIPID = WA.ID "
            + "Left Join WIPAnalysis WA1 on S.DefNonChWIPID = WA1.ID "
            + "Left Join CostCentre CS on S.CostCentreID = CS.ID "
            + "Left Join MaritalStatus MS on S.MaritalStatusID = MS.ID "
            + "Where S.ID = @ID ";

            // All steps up to the return sit inside this try. A failure in any conversion below
            // also lands in the catch, skips the remaining fields, and leaves the object partly
            // filled.
            try
            {
                // objCommand is a field of the class, not a local. A fresh command is built on
                // each call, so parameters added by an earlier call are not carried into this one.
                // After a successful return the field still refers to the command that was
                // disposed further down.
                objCommand = new SqlCommand();
                // strSQL is assigned only after FetchStaffMandatoryData has returned, so whatever
                // that call left in the shared field is overwritten before it is used here.
                objCommand.CommandText = strSQL;
                // objConnection must already be set. If it is null, reading State on the next line
                // throws a NullReferenceException, which the outer catch turns into a false return
                // with the exception text in ErrorMsg.
                objCommand.Connection = objConnection;
                // The connection is shared through objConnection and may have been left open by an
                // earlier call. It is closed here so that the Open call below does not throw on a
                // connection that is already open.
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    // Every state other than Closed goes through Close, including a Broken
                    // connection. A Broken connection has to be closed before it can be opened
                    // again, so this also covers that case.
                    objCommand.Connection.Close();
                }
                // The staff ID is passed as a parameter rather than concatenated into the SQL
                // text.
                this.AddIntParameter(objCommand, "@ID", this.intID);
                // ExecuteReader below is called without CommandBehavior.CloseConnection. Closing
                // the reader near the end therefore leaves this connection open, and this method
                // does not close it on any path.
                objCommand.Connection.Open();
                // The reader is closed only on the success path further down. If an exception is
                // thrown, the catch does not close the reader or the connection.
                objReader = objCommand.ExecuteReader();                
                
                // Only the first row is read. A missing row skips all of the assignments, and the
                // method still goes on to FetchEMailData and the name lookups.
                if (objReader.Read()) // record found
                {
                    // Set object properties
					this.strSkypeId=objReader["SkypeId"].ToString().Trim();
                    // A text field read with ToString().Trim() is never null after this point. A
                    // NULL column yields an empty string, and padding is dropped, so a stored
                    // value of "AB01  " is held as "AB01".
                    this.strCode = objReader["Code"].ToString().Trim();
                    this.strName = objReader["Name"].ToString().Trim();
                    // UserEMail is not trimmed, unlike most of the other text fields.
                    this.strUserEMail = objReader["UserEMail"].ToString();
                    // StaffType and Title stay as plain text. No code here checks them against a
                    // list of allowed values.
                    this.strStaffType = objReader["StaffType"].ToString().Trim();
                    this.strTitle = objReader["Title"].ToString().Trim();
                    // The mail account and server values are copied as trimmed text. The port
                    // numbers for these servers are parsed separately further down, as Int16.
                    this.strMailUserName = objReader["MailUserName"].ToString().Trim();
                    this.strMailUserPassword = objReader["MailUserPassword"].ToString().Trim();
                    this.strPOPServer = objReader["POPServer"].ToString().Trim();
                    this.strSMTPServer = objReader["SMTPServer"].ToString().Trim();
                    this.strAttachmentStore = objReader["AttachmentStore"].ToString().Trim();
                    this.strKeepMail = objReader["KeepMail"].ToString().Trim();
                    // The three password-related columns are copied as text. This method does no
                    // comparison, hashing or decryption with them.
                    this.strPassword = objReader["Password"].ToString().Trim();
                    this.strEncrptPass = objReader["EncrptPass"].ToString().Trim();
                    this.strPassSalt = objReader["PassSalt"].ToString().Trim();
                    this.strSendMail = objReader["SendMail"].ToString().Trim();
                    this.strServerMailCheck = objReader["ServerMailCheck"].ToString().Trim();
                    // The phone IP address stays as text. PhonePrefix, from the same row, is
                    // parsed to an integer much later.
                    this.strPhoneIPAddress = objReader["PhoneIPAddress"].ToString().Trim();

                    // DefWIPCode and DefNonChWIPCode come from two separate joins on WIPAnalysis
                    // (WA and WA1), so each code belongs to its own row. Each code is empty when
                    // its ID is NULL or matches no row, while intDefWIPID and intDefNonChWIPID are
                    // set independently below.
                    this.strDefWIPCode = objReader["DefWIPCode"].ToString().Trim();
                    this.strDefNonChWIPCode = objReader["DefNonChWIPCode"].ToString().Trim();
                    // The value is read and trimmed in two steps. The end result is the same as
                    // the one-line form used for the other fields.
                    this.strDefJobCode = objReader["DefJobCode"].ToString();
                    this.strDefJobCode = this.strDefJobCode.Trim();

                    // The trimmed UseGradeRate text is what the rate branch later compares with
                    // "Yes". A padded value such as "Yes " therefore still selects the grade
                    // columns.
                    this.strBudgetOn = objReader["BudgetOn"].ToString().Trim();
                    this.strUseGradeRate = objReader["UseGradeRate"].ToString().Trim();

                    // UseWIPSetup is kept as text. This method does not use it to choose between
                    // any of the fields it loads.
                    this.strUseWIPSetup = objReader["UseWIPSetup"].ToString().Trim();

                    // Qualification and its description are read as two independent columns.
                    // Neither is looked up from the other.
                    this.strQualification = objReader["Qualification"].ToString().Trim();
                    this.strQualificationDesc = objReader["QualificationDesc"].ToString().Trim();

                    this.strSpouseName = objReader["SpouseName"].ToString().Trim();
                                        
                    // Categories and CategoriesDesc are likewise two stored columns, loaded side
                    // by side without any cross-check.
                    this.strCategories = objReader["Categories"].ToString().Trim();
                    this.strCategoriesDesc = objReader["CategoriesDesc"].ToString().Trim();

                    // Only the text parts of the out-of-office settings are read here.
                    // OutOfOfficeUntil is parsed as a date and AlternativeStaffID as an integer
                    // further down, each only when non-empty.
                    this.strOutOfOffice = objReader["OutOfOffice"].ToString().Trim();
                    this.strOutOfOfficeSubject = objReader["OutOfOfficeSubject"].ToString().Trim();
                    this.strOutOfOfficeMessage = objReader["OutOfOfficeMessage"].ToString().Trim();

                    // The first address comes from the A join on AddrID1. All eight fields are
                    // empty when AddrID1 is NULL or matches no Address row. intAddrID1 is set
                    // separately below, so it can still hold an ID while these fields are blank.
                    this.strAddr11 = objReader["Addr11"].ToString().Trim();
                    this.strAddr12 = objReader["Addr12"].ToString().Trim();
                    this.strAddr13 = objReader["Addr13"].ToString().Trim();
                    this.strAddr14 = objReader["Addr14"].ToString().Trim();
                    this.strCity1 = objReader["City1"].ToString().Trim();
                    this.strCounty1 = objReader["County1"].ToString().Trim();
                    this.strPostCode1 = objReader["PostCode1"].ToString().Trim();
                    this.strCountry1 = objReader["Country1"].ToString().Trim();

                    // The second address is filled the same way from the AA join on AddrID2, and
                    // is empty under the same conditions.
                    this.strAddr21 = objReader["Addr21"].ToString().Trim();
                    this.strAddr22 = objReader["Addr22"].ToString().Trim();
                    this.strAddr23 = objReader["Addr23"].ToString().Trim();
                    this.strAddr24 = objReader["Addr24"].ToString().Trim();
                    this.strCity2 = objReader["City2"].ToString().Trim();
                    this.strCounty2 = objReader["County2"].ToString().Trim();
                    this.strPostCode2 = objReader["PostCode2"].ToString().Trim();
                    this.strCountry2 = objReader["Country2"].ToString().Trim();

                    // Phones, mobiles, fax, emails, web and the two Other values are columns of
                    // the Staff row itself, not of the joined address rows. They load even when
                    // both address joins find nothing.
                    this.strPhone1 = objReader["Phone1"].ToString().Trim();
                    this.strPhone2 = objReader["Phone2"].ToString().Trim();
                    this.strMobile1 = objReader["Mobile1"].ToString().Trim();
                    this.strMobile2 = objReader["Mobile2"].ToString().Trim();
                    this.strFax = objReader["Fax"].ToString().Trim();
                    this.strEmail1 = objReader["Email1"].ToString().Trim();
                    this.strEmail2 = objReader["Email2"].ToString().Trim();
                    this.strWeb = objReader["Web"].ToString().Trim();
                    this.strOther1 = objReader["Other1"].ToString().Trim();
                    this.strOther2 = objReader["Other2"].ToString().Trim();

                    // Each description comes from its own left join, on Office, Department,
                    // StaffGrade, StaffStatus and MaritalStatus. Each is empty when its ID is NULL
                    // or dangling, while the matching ID field is still loaded below.
                    this.strOfficeDesc = objReader["OfficeDesc"].ToString().Trim();
                    this.strDeptDesc = objReader["DeptDesc"].ToString().Trim();
                    this.strStaffGradeDesc = objReader["StaffGradeDesc"].ToString().Trim();
                    this.strStaffStatusDesc = objReader["StaffStatusDesc"].ToString().Trim();
                    this.strMaritalStatusDesc = objReader["MaritalStatusDesc"].ToString().Trim();
                    // This trimmed path is what the photo-loading step further down uses to decide
                    // between loading a file and creating a blank bitmap.
                    this.strPhotoFile = objReader["PhotoFile"].ToString().Trim();

                    // ShowNewMailAlart is kept untrimmed as a string, not turned into a bool like
                    // the other alert flags. Callers comparing it with "Yes" get no match if the
                    // column has trailing padding.
                    this.strShowNewMailAlart = objReader["ShowNewMailAlart"].ToString();

                    // The mail transfer and SMS settings are copied as trimmed text, with no
                    // conversion.
                    this.strMailTransfer = objReader["MailTransfer"].ToString().Trim();
                    this.strSMSSubscriberID = objReader["SMSSubscriberID"].ToString().Trim();
                    this.strSMSSubscriberPwd = objReader["SMSSubscriberPwd"].ToString().Trim();
                    this.strSMSCallBackNumber = objReader["SMSCallBackNumber"].ToString().Trim();

                    // TitleDesc is the alias the query gives to S.NameTitle, so it is a value
                    // stored on the staff row itself, not looked up from a title table. TitleID is
                    // read separately below.
                    this.strTitleDesc = objReader["TitleDesc"].ToString().Trim();
                    this.strFirstName = objReader["FirstName"].ToString().Trim();
                    this.strMiddleName = objReader["MiddleName"].ToString().Trim();
                    this.strLastName = objReader["LastName"].ToString().Trim();
                    this.strSuffix = objReader["Suffix"].ToString().Trim();
                    this.strGender = objReader["Gender"].ToString().Trim();
                    this.strFormalSalutation = objReader["FormalSalutation"].ToString().Trim();
                    // The SELECT list spells this column Informalsalutation, while the reader asks
                    // for InformalSalutation. SqlDataReader falls back to a case-insensitive name
                    // match when the exact-case lookup fails, so the value is still found.
                    this.strInformalsalutation = objReader["InformalSalutation"].ToString().Trim();
                    // The menu, status bar and grid settings are kept untrimmed. Their whitespace
                    // is preserved exactly as stored.
                    this.strMenuSettings = objReader["MenuSettings"].ToString();
                    // SBarSettings3 and GridSettings2 are loaded into fields without the digit
                    // suffix.
                    this.strSBarSettings = objReader["SBarSettings3"].ToString();
                    // SBarStyle, AccessType and LogMachine are also read without Trim, like the
                    // settings strings above, so any stored padding stays in these fields.
                    this.strSBarStyle = objReader["SBarStyle"].ToString();
                    this.strGridSettings = objReader["GridSettings2"].ToString();
                    this.strAccessType = objReader["AccessType"].ToString();
                    this.strLogMachine = objReader["LogMachine"].ToString();

                    // TSFreq and TSTolerance stay as text. No numeric conversion is done on them
                    // here.
                    this.strTSFreq = objReader["TSFreq"].ToString().Trim();
                    this.strTSTolerance = objReader["TSTolerance"].ToString().Trim();
                    // Sysadm is kept as a string, not a bool. ShowTenClients is loaded into
                    // strLastTen, a field whose name differs from the column's.
                    this.strSysadm = objReader["Sysadm"].ToString().Trim();
                    this.strLastTen = objReader["ShowTenClients"].ToString().Trim();
                    // A NULL CallTypeID leaves the field unchanged, as a blank entitlement does.
                    if (objReader["CallTypeID"] != DBNull.Value)
                        this.intCallTypeID = Convert.ToInt32(objReader["CallTypeID"].ToString().Trim());
                    // Each entitlement is converted only when non-blank. A value that cannot be
                    // converted becomes 0 instead of aborting the load. A blank value leaves the
                    // field unchanged.
                    if (objReader["HolidayEntitlement"].ToString().Trim().Length > 0)
                    {
                        // The inner try covers only this single conversion. An unconvertible
                        // holiday value resets this field alone and the load continues with the
                        // next column.
                        try
                        {
                            // This call converts the column object itself, not its string form. A
                            // numeric column is converted directly without culture parsing, and
                            // only a text column goes through current-culture parsing. For
                            // example, a stored 25 gives 25.0.
                            this.dblHolidayEntitlement = Convert.ToDouble(objReader["HolidayEntitlement"]);
                        }
                        catch
                        {
                            this.dblHolidayEntitlement = 0;
                        }
                    }
                    // Study and exam leave follow the same pattern. A blank value keeps the
                    // previous figure, and a bad value becomes 0.
                    if (objReader["StudyLeaveEntitlement"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            this.dblStudyLeaveEntitlement = Convert.ToDouble(objReader["StudyLeaveEntitlement"]);

                        }
                        catch
                        {
                            this.dblStudyLeaveEntitlement = 0;
                        }

                    }
                    if (objReader["ExamLeaveEntitlement"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            this.dblExamLeaveEntitlement = Convert.ToDouble(objReader["ExamLeaveEntitlement"]);
                        }
                        catch
                        {
                            this.dblExamLeaveEntitlement = 0;
                        }
                    }
                    // The five UDLeave entitlements repeat the pattern one by one. Each has its
                    // own try, so a bad UDLeave3 value sets only dblUDLeave3Entitlement to 0 and
                    // the others are still read.
                    if (objReader["UDLeave1Entitlement"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            this.dblUDLeave1Entitlement = Convert.ToDouble(objReader["UDLeave1Entitlement"]);
                        }
                        catch
                        {
                            this.dblUDLeave1Entitlement = 0;
                        }
                    }
                    if (objReader["UDLeave2Entitlement"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            this.dblUDLeave2Entitlement = Convert.ToDouble(objReader["UDLeave2Entitlement"]);
                        }
                        catch
                        {
                            this.dblUDLeave2Entitlement = 0;
                        }
                    }
                    if (objReader["UDLeave3Entitlement"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            this.dblUDLeave3Entitlement = Convert.ToDouble(objReader["UDLeave3Entitlement"]);
                        }
                        catch
                        {
                            this.dblUDLeave3Entitlement = 0;
                        }
                    }
                    if (objReader["UDLeave4Entitlement"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            this.dblUDLeave4Entitlement = Convert.ToDouble(objReader["UDLeave4Entitlement"]);
                        }
                        catch
                        {
                            this.dblUDLeave4Entitlement = 0;
                        }
                    }
                    if (objReader["UDLeave5Entitlement"].ToString().Trim().Length > 0)
                    {

                        try
                        {
                            this.dblUDLeave5Entitlement = Convert.ToDouble(objReader["UDLeave5Entitlement"]);
                        }
                        catch
                        {
                            this.dblUDLeave5Entitlement = 0;
                        }

                    }
                    // PHolidayEntitlement uses the same guarded conversion, with its own blank
                    // test and its own fallback to 0.
                    if (objReader["PHolidayEntitlement"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            this.dblPHolidayEntitlement = Convert.ToDouble(objReader["PHolidayEntitlement"]);
                        }
                        catch
                        {
                            this.dblPHolidayEntitlement = 0;
                        }

                    }
                    // TOILCarriedFwd is converted the same way. Any sign the stored value has is
                    // kept, since no range is checked.
                    if (objReader["TOILCarriedFwd"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            this.dblTOILCarriedFwd = Convert.ToDouble(objReader["TOILCarriedFwd"]);
                        }
                        catch
                        {
                            this.dblTOILCarriedFwd = 0;
                        }
                    }
                    // The folder IDs follow the same rule as the entitlements: blank leaves the
                    // field unchanged, and an unconvertible value becomes 0.
                    if (objReader["DefClientFolderID"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            // Here the column object is passed straight to Convert.ToInt32. If the
                            // column held a decimal such as 4.6, it is rounded to 5 instead of
                            // failing.
                            this.intDefClientFolderID = Convert.ToInt32(objReader["DefClientFolderID"]);
                        }
                        catch
                        {
                            this.intDefClientFolderID = 0;

                        }
                    }
                    if (objReader["DefSupplierFolderID"].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            // Here the string form is converted instead. A text such as "4.0"
                            // fails to parse as an integer and lands in the catch, giving 0, where
                            // the object form above would give 4.
                            this.intDefSupplierFolderID = Convert.ToInt32(objReader["DefSupplierFolderID"].ToString());
                        }
                        catch
                        {
                            this.intDefSupplierFolderID = 0;
                        }
                    }

                    // This date and the later dates and IDs are converted without a local try. A
                    // malformed value throws into the outer catch, and the fields after it are not
                    // loaded.
                    if (objReader["TSMonitoringStartDate"].ToString().Length > 0)
                    {
                        // DateTime.ToString without a format omits fractions of a second, so a
                        // stored 09:15:30.750 comes back as 09:15:30. The blank test here is
                        // untrimmed, unlike the entitlement checks above.
                        this.dtTSMonitoringStartDate = Convert.ToDateTime(objReader["TSMonitoringStartDate"].ToString());
                    }

                    // When the access group join finds no row, AccessGroupDesc is DBNull, and
                    // ToString returns an empty string instead of throwing.
                    try
                    {
                        this.strAccessGrpDesc = objReader["AccessGroupDesc"].ToString().Trim();
                    }
                    catch
                    {
                        // Whatever happens in the try, strAccessGrpDesc ends up as a string, so
                        // the Length test on the next line cannot meet a null.
                        this.strAccessGrpDesc = "";
                    }

                    // A staff member with no matching access group is shown as "Special".
                    if (this.strAccessGrpDesc.Length == 0) this.strAccessGrpDesc = "Special";

                    // Only the exact text "Yes" after trimming sets the flag. Blank, DBNull,
                    // "yes", "Y" and any other value all give false.
                    if (objReader["AutoSendReceive"].ToString().Trim().Length > 0)
                    {
                        if (objReader["AutoSendReceive"].ToString().Trim() == "Yes")
                            this.boolAutoSendReceive = true;
                        else this.boolAutoSendReceive = false;
                    }
                    else this.boolAutoSendReceive = false;

                    // In each flag block the outer blank test and the inner comparison both end in
                    // false for anything other than "Yes". Each block therefore works out to one
                    // comparison with "Yes". SaveEMailasPrivate and SetEMailasPrivate are two
                    // separate columns and two separate flags.
                    if (objReader["SaveEMailasPrivate"].ToString().Trim().Length > 0)
                    {
                        if (objReader["SaveEMailasPrivate"].ToString().Trim() == "Yes")
                            this.boolSaveEMailasPrivate = true;
                        else this.boolSaveEMailasPrivate = false;
                    }
                    else this.boolSaveEMailasPrivate = false;

                    if (objReader["SetEMailasPrivate"].ToString().Trim().Length > 0)
                    {
                        if (objReader["SetEMailasPrivate"].ToString().Trim() == "Yes")
                            this.boolSetEMailasPrivate = true;
                        else this.boolSetEMailasPrivate = false;
                    }
                    else this.boolSetEMailasPrivate = false;


                    // SpellOption stays as text, with no conversion or default.
                    this.strSpellOption = objReader["SpellOption"].ToString().Trim();

					// The six Comm*Mandatory settings are kept as trimmed strings, not turned into
					// bools like the alert flags. Code reading them has to compare the text
					// itself.
					this.strCommTypeMandatory = objReader["CommTypeMandatory"].ToString().Trim();
					this.strCommStatusMandatory = objReader["CommStatusMandatory"].ToString().Trim();
					this.strCommFolderIDMandatory = objReader["CommFolderIDMandatory"].ToString().Trim();
					this.strCommClientMandatory = objReader["CommClientMandatory"].ToString().Trim();
					this.strCommSubContactMandatory = objReader["CommSubContactMandatory"].ToString().Trim();
					this.strCommJobMandatory = objReader["CommJobMandatory"].ToString().Trim();

					// AutoUpdateContactEMail is likewise a string setting, not a flag.
					this.strAutoUpdateContactEMail = objReader["AutoUpdateContactEMail"].ToString().Trim();

					// SendReceipt is kept as text. The Convert.ToString reads at the end of the
					// row load DBNull in a different way.
					this.strSendReceipt = objReader["SendReceipt"].ToString().Trim();

                    // SendMailUsingInternet and RepForUsingOutlook, on the line after, are stored
                    // as trimmed text without any Yes/No conversion.
                    this.strSendMailUsingInternet = objReader["SendMailUsingInternet"].ToString().Trim();

                    this.strRepForUsingOutlook = objReader["RepForUsingOutlook"].ToString().Trim();

                    // The phone and books-in alerts use the same "Yes"-only rule as the mail
                    // privacy flags above.
                    if (objReader["ShowNewPhoneAlart"].ToString().Trim().Length > 0)
                    {
                        if (objReader["ShowNewPhoneAlart"].ToString().Trim() == "Yes")
                            this.boolShowNewPhoneAlart = true;
                        else this.boolShowNewPhoneAlart = false;
                    }
                    else this.boolShowNewPhoneAlart = false;

                    if (objReader["ShowNewBooksInAlart"].ToString().Trim().Length > 0)
                    {
                        if (objReader["ShowNewBooksInAlart"].ToString().Trim() == "Yes")
                            this.boolShowNewBooksInAlart = true;
                        else this.boolShowNewBooksInAlart = false;
                    }
                    else this.boolShowNewBooksInAlart = false;

                    // The column is spelled Alert while the field is spelled Alart. The string
                    // passed to objReader must match the SELECT list spelling, whatever the field
                    // is called.
                    if (objReader["ShowNewFaxAlert"].ToString().Trim().Length > 0)
                    {
                        if (objReader["ShowNewFaxAlert"].ToString().Trim() == "Yes")
                            this.boolShowNewFaxAlart = true;
                        else this.boolShowNewFaxAlart = false;
                    }
                    else this.boolShowNewFaxAlart = false;

                    // TSAlert is turned into a bool by the same "Yes"-only rule. TSFreq and
                    // TSTolerance, read earlier, stay as strings.
                    if (objReader["TSAlert"].ToString().Trim().Length > 0)
                    {
                        if (objReader["TSAlert"].ToString().Trim() == "Yes")
                            this.boolTSAlert = true;
                        else this.boolTSAlert = false;
                    }
                    else this.boolTSAlert = false;

                    // This test uses DBNull instead of a blank check. The outcome is the same:
                    // only "Yes" gives true.
                    if (objReader["TSMPassedunits"] != DBNull.Value)
                    {
                        if (objReader["TSMPassedunits"].ToString().Trim() == "Yes")
                            this.boolTSMPassedunits = true;
                        else this.boolTSMPassedunits = false;
                    }
                    else this.boolTSMPassedunits = false;

                    // StartFinishTime, ApprovalLevel and ApproveOtherBills stay as strings. A NULL
                    // column gets the default shown ("No" or "None"). A non-null value is kept as
                    // stored after trimming, including an empty string.
                    if (objReader["StartFinishTime"] != DBNull.Value)
                        this.StartFinishTime = objReader["StartFinishTime"].ToString().Trim();
                    else
                        this.StartFinishTime = "No";

                    // For example, a NULL ApprovalLevel gives "None", while a stored empty string
                    // stays empty, because only DBNull triggers the default.
                    if (objReader["ApprovalLevel"] != DBNull.Value)
                        this.ApprovalLevel = objReader["ApprovalLevel"].ToString().Trim();
                    else
                        this.ApprovalLevel = "None";

                    // ApproveOtherBills defaults to "No" on NULL. A stored "Yes " is held as
                    // "Yes".
                    if (objReader["ApproveOtherBills"] != DBNull.Value)
                        this.ApproveOtherBills = objReader["ApproveOtherBills"].ToString().Trim();
                    else
                        this.ApproveOtherBills = "No";


                    // The document, memo and scanned-document alert columns are spelled Alert,
                    // while their fields are spelled Alart, as with the fax alert.
                    if (objReader["ShowNewDocumentAlert"].ToString().Trim().Length > 0)
                    {
                        if (objReader["ShowNewDocumentAlert"].ToString().Trim() == "Yes")
                            this.boolShowNewDocumentAlart = true;
                        else this.boolShowNewDocumentAlart = false;
                    }
                    else this.boolShowNewDocumentAlart = false;

                    if (objReader["ShowNewMemoAlert"].ToString().Trim().Length > 0)
                    {
                        if (objReader["ShowNewMemoAlert"].ToString().Trim() == "Yes")
                            this.boolShowNewMemoAlart = true;
                        else this.boolShowNewMemoAlart = false;
                    }
                    else this.boolShowNewMemoAlart = false;

                    if (objReader["ShowNewScannDocAlert"].ToString().Trim().Length > 0)
                    {
                        if (objReader["ShowNewScannDocAlert"].ToString().Trim() == "Yes")
                            this.boolShowNewScannDocAlart = true;
                        else this.boolShowNewScannDocAlart = false;
                    }
                    else this.boolShowNewScannDocAlart = false;

                    // Quote and letter permissions use the same rule: NULL becomes "No", and
                    // anything else is kept trimmed.
                    if (objReader["QuotesAlert"] != DBNull.Value)
                        this.QuotesAlert = objReader["QuotesAlert"].ToString().Trim();
                    else
                        this.QuotesAlert = "No";

                    // ChangeAMLDtls, ChangeEngagementLetterDtls and ChangeQuoteLetterDtls each
                    // default to "No" only when NULL.
                    if (objReader["ChangeAMLDtls"] != DBNull.Value)
                        this.ChangeAMLDtls = objReader["ChangeAMLDtls"].ToString().Trim();
                    else
                        this.ChangeAMLDtls = "No";

                    if (objReader["ChangeEngagementLetterDtls"] != DBNull.Value)
                        this.ChangeEngagementLetterDtls = objReader["ChangeEngagementLetterDtls"].ToString().Trim();
                    else
                        this.ChangeEngagementLetterDtls = "No";

                    if (objReader["ChangeQuoteLetterDtls"] != DBNull.Value)
                        this.ChangeQuoteLetterDtls = objReader["ChangeQuoteLetterDtls"].ToString().Trim();
                    else
                        this.ChangeQuoteLetterDtls = "No";

                    // String.Trim returns a new string, and this result is discarded, so
                    // strPhotoFile is unchanged. It was already trimmed when it was read.
                    this.strPhotoFile.Trim();
                    // The photo path is loaded into a Bitmap, which keeps the file open for as
                    // long as the image lives. Any load failure, such as a missing file or an
                    // unreadable image, is swallowed, and imgPhoto keeps its previous value.
                    if (this.strPhotoFile.Length > 0)
                    {
                        try
                        {
                            // A relative path is resolved against the process's current directory,
                            // not against any folder set in this object.
                            Bitmap objBitmap = new Bitmap(strPhotoFile);
							this.imgPhoto = objBitmap;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // With no photo path, a 1x1 blank bitmap is used, so imgPhoto is not left
                        // null on this path.
                        try
                        {
                            // The 1x1 bitmap gives callers an image they can draw without a null
                            // check, and it shows next to nothing.
                            Bitmap objBitmap = new Bitmap(1,1);
							this.imgPhoto = objBitmap;
                        }
                        catch
                        {
                        }
                    }

                    // SIP9Category is assigned only when non-empty. Otherwise the previous value
                    // is kept.
                    if (objReader["SIP9Category"].ToString().Length > 0)
                    {
                        // Neither the test nor the value is trimmed, so a whitespace-only
                        // SIP9Category counts as non-empty and is stored as it is.
                        this.SIP9Category = objReader["SIP9Category"].ToString();
                    }

                    if (objReader["PhonePrefix"].ToString().Length > 0)
                    {
                        // The prefix becomes a number, so leading zeros are lost. For example,
                        // "09" is stored as 9 and "0044" as 44.
                        this.intPhonePrefix = System.Convert.ToInt32(objReader["PhonePrefix"].ToString());
                    }

                    if (objReader["Frequency"].ToString().Length > 0)
                    {
                        // Frequency is parsed as Int32 only when its text is non-empty. A blank
                        // value keeps the previous number.
                        this.intFrequency = System.Convert.ToInt32(objReader["Frequency"].ToString());
                    }

                    if (objReader["POPPort"].ToString().Trim().Length > 0)
                    {
                        // Ports are parsed as Int16. A value above 32767, for example 50000,
                        // throws an OverflowException into the outer catch.
                        this.intPOPPort = System.Convert.ToInt16(objReader["POPPort"].ToString());
                    }

                    if (objReader["SMTPPort"].ToString().Trim().Length > 0)
                    {
                        // SMTPPort follows the same Int16 rule as POPPort. A common value such as
                        // 587 fits, while anything above 32767 aborts the load.
                        this.intSMTPPort = System.Convert.ToInt16(objReader["SMTPPort"].ToString());
                    }

                    // The rule for these ID fields is: empty (NULL) leaves the field unchanged,
                    // and anything else must parse as an integer or the load aborts.
                    if (objReader["AddrID1"].ToString().Length > 0)
                    {
                        // This ID is set even when the address join found no row, so it can hold a
                        // value whose address fields above are all empty.
                        this.intAddrID1 = System.Convert.ToInt32(objReader["AddrID1"].ToString());
                    }

                    if (objReader["AddrID2"].ToString().Length > 0)
                    {
                        this.intAddrID2 = System.Convert.ToInt32(objReader["AddrID2"].ToString());
                    }

                    if (objReader["OfficeID"].ToString().Length > 0)
                    {
                        this.intOfficeID = System.Convert.ToInt32(objReader["OfficeID"].ToString());
                    }

                    if (objReader["DeptID"].ToString().Length > 0)
                    {
                        this.intDeptID = System.Convert.ToInt32(objReader["DeptID"].ToString());
                    }

                    // The partner and manager IDs set here are the ones passed to GetStaffName at
                    // the end of the method.
                    if (objReader["PartnerID"].ToString().Length > 0)
                    {
                        this.intPartnerID = System.Convert.ToInt32(objReader["PartnerID"].ToString());
                    }

                    if (objReader["ManagerID"].ToString().Length > 0)
                    {
                        this.intManagerID = System.Convert.ToInt32(objReader["ManagerID"].ToString());
                    }

                    if (objReader["GradeID"].ToString().Length > 0)
                    {
                        this.intGradeID = System.Convert.ToInt32(objReader["GradeID"].ToString());
                    }

                    if (objReader["AccessGrpID"].ToString().Length > 0)
                    {
                        // intAccessGrpID is only set here. The description, or "Special" in its
                        // place, was worked out earlier from the join.
                        this.intAccessGrpID = System.Convert.ToInt32(objReader["AccessGrpID"].ToString());
                    }

                    if (objReader["StatusID"].ToString().Length > 0)
                    {
                        this.intStatusID = System.Convert.ToInt32(objReader["StatusID"].ToString());
                    }

                    if (objReader["MaritalStatusID"].ToString().Length > 0)
                    {
                        this.intMaritalStatusID = System.Convert.ToInt32(objReader["MaritalStatusID"].ToString());
                    }

                    if (objReader["DefWIPID"].ToString().Length > 0)
                    {
                        // The default WIP IDs are parsed independently of the codes read earlier,
                        // so an ID can be present while its code is empty.
                        this.intDefWIPID = System.Convert.ToInt32(objReader["DefWIPID"].ToString());
                    }

                    if (objReader["DefNonChWIPID"].ToString().Length > 0)
                    {
                        this.intDefNonChWIPID = System.Convert.ToInt32(objReader["DefNonChWIPID"].ToString());
                    }

                    // AlternativeStaffID, CreatedBy and LastChangedBy are tested after trimming.
                    // The other IDs are not trimmed, so whitespace-only text would reach
                    // Convert.ToInt32 and throw.
                    if (objReader["AlternativeStaffID"].ToString().Trim().Length > 0)
                    {
                        // The alternative staff member is stored only as an ID. No name lookup is
                        // made for it, unlike partner and manager.
                        this.intAlternativeStaffID = System.Convert.ToInt32(objReader["AlternativeStaffID"].ToString());
                    }

                    if (objReader["CreatedBy"].ToString().Trim().Length > 0)
                    {
                        // CreatedBy and LastChangedBy are read as staff IDs. CreatedOn and
                        // LastChangedOn are parsed with the dates below.
                        this.intCreatedBy = System.Convert.ToInt32(objReader["CreatedBy"].ToString());
                    }

                    if (objReader["LastChangedBy"].ToString().Trim().Length > 0)
                    {
                        this.intLastChangedBy = System.Convert.ToInt32(objReader["LastChangedBy"].ToString());
                    }

                    if (objReader["TitleID"].ToString().Length > 0)
                    {
                        this.intTitleID = System.Convert.ToInt32(objReader["TitleID"].ToString());
                    }

                    if (objReader["SuffixID"].ToString().Length > 0)
                    {
                        this.intSuffixID = System.Convert.ToInt32(objReader["SuffixID"].ToString());
                    }

                    if (objReader["DefItemTag"].ToString().Length > 0)
                    {
                        // DefItemTag is an integer parsed from text. For example, "3" gives 3,
                        // while "3.0" throws into the outer catch.
                        this.intDefItemTag = System.Convert.ToInt32(objReader["DefItemTag"].ToString());
                    }

                    // Dates are parsed from their string form, so the result depends on the
                    // current culture matching the format ToString produced.
                    if (objReader["TakeOnDate"].ToString().Length > 0)
                    {
                        // Like the other nullable fields, a NULL here leaves the date from before
                        // the call. When one object is reused for a second staff member, that
                        // member can show the first member's date.
                        this.dtTakeOnDate = System.Convert.ToDateTime(objReader["TakeOnDate"].ToString());
                    }

                    if (objReader["LeavingDate"].ToString().Length > 0)
                    {
                        // A NULL LeavingDate keeps whatever dtLeavingDate held before, so it does
                        // not mark the staff member as still employed by clearing the field.
                        this.dtLeavingDate = System.Convert.ToDateTime(objReader["LeavingDate"].ToString());
                    }

                    if (objReader["DateOfBirth"].ToString().Length > 0)
                    {
                        this.dtDateOfBirth = System.Convert.ToDateTime(objReader["DateOfBirth"].ToString());
                    }

                    if (objReader["OutOfOfficeUntil"].ToString().Length > 0)
                    {
                        // OutOfOfficeUntil is parsed only when present. The OutOfOffice text read
                        // earlier is not checked against it.
                        this.dtOutOfOfficeUntil = System.Convert.ToDateTime(objReader["OutOfOfficeUntil"].ToString());
                    }

                    if (objReader["CreatedOn"].ToString().Length > 0)
                    {
                        this.dtCreatedOn = System.Convert.ToDateTime(objReader["CreatedOn"].ToString());
                    }

                    if (objReader["LastChangedOn"].ToString().Length > 0)
                    {
                        this.dtLastChangedOn = System.Convert.ToDateTime(objReader["LastChangedOn"].ToString());
                    }

                    // AccUnits and the budget figures are parsed from strings with the current
                    // culture, in the same way.
                    if (objReader["AccUnits"].ToString().Length > 0)
                    {
                        // The nine AccUnits and budget values use untrimmed blank tests and no
                        // local try, so one bad value stops the rest of the load.
                        this.dblAccUnits = System.Convert.ToDouble(objReader["AccUnits"].ToString());
                    }

                    if (objReader["AccUnits1"].ToString().Length > 0)
                    {
                        this.dblAccUnits1 = System.Convert.ToDouble(objReader["AccUnits1"].ToString());
                    }

                    if (objReader["AccUnits2"].ToString().Length > 0)
                    {
                        this.dblAccUnits2 = System.Convert.ToDouble(objReader["AccUnits2"].ToString());
                    }

                    if (objReader["AccUnits3"].ToString().Length > 0)
                    {
                        this.dblAccUnits3 = System.Convert.ToDouble(objReader["AccUnits3"].ToString());
                    }

                    if (objReader["AccUnits4"].ToString().Length > 0)
                    {
                        this.dblAccUnits4 = System.Convert.ToDouble(objReader["AccUnits4"].ToString());
                    }

                    if (objReader["AccUnits5"].ToString().Length > 0)
                    {
                        this.dblAccUnits5 = System.Convert.ToDouble(objReader["AccUnits5"].ToString());
                    }

                    if (objReader["AccUnits6"].ToString().Length > 0)
                    {
                        this.dblAccUnits6 = System.Convert.ToDouble(objReader["AccUnits6"].ToString());
                    }

                    if (objReader["AccUnits7"].ToString().Length > 0)
                    {
                        this.dblAccUnits7 = System.Convert.ToDouble(objReader["AccUnits7"].ToString());
                    }

                    if (objReader["BudgetCh"].ToString().Length > 0)
                    {
                        // The chargeable and non-chargeable budgets are converted separately.
                        // BudgetOn, read earlier as text, does not gate them.
                        this.dblBudgetCh = System.Convert.ToDouble(objReader["BudgetCh"].ToString());
                    }

                    if (objReader["BudgetNonCh"].ToString().Length > 0)
                    {
                        this.dblBudgetNonCh = System.Convert.ToDouble(objReader["BudgetNonCh"].ToString());
                    }

                    // The rate source is chosen by UseGradeRate. Only the exact trimmed text "Yes"
                    // takes the G-prefixed grade columns. Anything else takes the staff member's
                    // own columns. Both branches fill the same fields.
                    if (this.strUseGradeRate == "Yes")
                    {
                        // If UseGradeRate is "Yes" but the grade join found no row, every G column
                        // is DBNull. The descriptions become empty, and the rates, costs, Mile and
                        // Tran keep their previous values.
                        this.strDesc11 = objReader["GDesc11"].ToString().Trim();
                        this.strDesc12 = objReader["GDesc12"].ToString().Trim();
                        this.strDesc13 = objReader["GDesc13"].ToString().Trim();
                        this.strDesc14 = objReader["GDesc14"].ToString().Trim();
                        this.strDesc15 = objReader["GDesc15"].ToString().Trim();
                        this.strDesc16 = objReader["GDesc16"].ToString().Trim();
                        this.strDesc17 = objReader["GDesc17"].ToString().Trim();
                        this.strDesc18 = objReader["GDesc18"].ToString().Trim();
                        this.strDesc19 = objReader["GDesc19"].ToString().Trim();
                        this.strDesc21 = objReader["GDesc21"].ToString().Trim();
                        this.strDesc22 = objReader["GDesc22"].ToString().Trim();
                        this.strDesc23 = objReader["GDesc23"].ToString().Trim();
                        this.strDesc24 = objReader["GDesc24"].ToString().Trim();
                        this.strDesc25 = objReader["GDesc25"].ToString().Trim();
                        this.strDesc26 = objReader["GDesc26"].ToString().Trim();
                        this.strDesc27 = objReader["GDesc27"].ToString().Trim();
                        this.strDesc28 = objReader["GDesc28"].ToString().Trim();
                        this.strDesc29 = objReader["GDesc29"].ToString().Trim();

                        // The rate date also comes from the grade in this branch, so it matches
                        // the grade's rates.
                        if (objReader["GRateDate"].ToString().Length > 0)
                        {
                            this.dtRateDate = System.Convert.ToDateTime(objReader["GRateDate"].ToString());
                        }

                        // Each numeric rate is left unchanged when its column is blank. An
                        // unparsable value throws into the outer catch.
                        if (objReader["GRate11"].ToString().Length > 0)
                        {
                            // For example, a grade rate of 45.5 is read back through its string
                            // form with the current culture and stored as 45.5.
                            this.dblRate11 = System.Convert.ToDouble(objReader["GRate11"].ToString());
                        }

                        if (objReader["GRate12"].ToString().Length > 0)
                        {
                            this.dblRate12 = System.Convert.ToDouble(objReader["GRate12"].ToString());
                        }

                        if (objReader["GRate13"].ToString().Length > 0)
                        {
                            this.dblRate13 = System.Convert.ToDouble(objReader["GRate13"].ToString());
                        }

                        if (objReader["GRate14"].ToString().Length > 0)
                        {
                            this.dblRate14 = System.Convert.ToDouble(objReader["GRate14"].ToString());
                        }

                        if (objReader["GRate15"].ToString().Length > 0)
                        {
                            this.dblRate15 = System.Convert.ToDouble(objReader["GRate15"].ToString());
                        }

                        if (objReader["GRate16"].ToString().Length > 0)
                        {
                            this.dblRate16 = System.Convert.ToDouble(objReader["GRate16"].ToString());
                        }

                        if (objReader["GRate17"].ToString().Length > 0)
                        {
                            this.dblRate17 = System.Convert.ToDouble(objReader["GRate17"].ToString());
                        }

                        if (objReader["GRate18"].ToString().Length > 0)
                        {
                            this.dblRate18 = System.Convert.ToDouble(objReader["GRate18"].ToString());
                        }

                        if (objReader["GRate19"].ToString().Length > 0)
                        {
                            this.dblRate19 = System.Convert.ToDouble(objReader["GRate19"].ToString());
                        }

                        // The first block of costs, Cost11 to Cost19, pairs by number with Rate11
                        // to Rate19 and Desc11 to Desc19, and uses the same blank and parse rules.
                        if (objReader["GCost11"].ToString().Length > 0)
                        {
                            this.dblCost11 = System.Convert.ToDouble(objReader["GCost11"].ToString());
                        }

                        if (objReader["GCost12"].ToString().Length > 0)
                        {
                            this.dblCost12 = System.Convert.ToDouble(objReader["GCost12"].ToString());
                        }

                        if (objReader["GCost13"].ToString().Length > 0)
                        {
                            this.dblCost13 = System.Convert.ToDouble(objReader["GCost13"].ToString());
                        }

                        if (objReader["GCost14"].ToString().Length > 0)
                        {
                            this.dblCost14 = System.Convert.ToDouble(objReader["GCost14"].ToString());
                        }

                        if (objReader["GCost15"].ToString().Length > 0)
                        {
                            this.dblCost15 = System.Convert.ToDouble(objReader["GCost15"].ToString());
                        }

                        if (objReader["GCost16"].ToString().Length > 0)
                        {
                            this.dblCost16 = System.Convert.ToDouble(objReader["GCost16"].ToString());
                        }

                        if (objReader["GCost17"].ToString().Length > 0)
                        {
                            this.dblCost17 = System.Convert.ToDouble(objReader["GCost17"].ToString());
                        }

                        if (objReader["GCost18"].ToString().Length > 0)
                        {
                            this.dblCost18 = System.Convert.ToDouble(objReader["GCost18"].ToString());
                        }

                        if (objReader["GCost19"].ToString().Length > 0)
                        {
                            this.dblCost19 = System.Convert.ToDouble(objReader["GCost19"].ToString());
                        }

                        // Mile1 and Tran1 close the first block, the one numbered 1x. Mile2 and
                        // Tran2 close the second block, numbered 2x.
                        if (objReader["GMile1"].ToString().Length > 0)
                        {
                            this.dblMile1 = System.Convert.ToDouble(objReader["GMile1"].ToString());
                        }

                        if (objReader["GTran1"].ToString().Length > 0)
                        {
                            this.dblTran1 = System.Convert.ToDouble(objReader["GTran1"].ToString());
                        }

                        // The second block, with rates, costs and descriptions numbered 21 to 29,
                        // is taken from the grade row in the same way as the first.
                        if (objReader["GRate21"].ToString().Length > 0)
                        {
                            this.dblRate21 = System.Convert.ToDouble(objReader["GRate21"].ToString());
                        }

                        if (objReader["GRate22"].ToString().Length > 0)
                        {
                            this.dblRate22 = System.Convert.ToDouble(objReader["GRate22"].ToString());
                        }

                        if (objReader["GRate23"].ToString().Length > 0)
                        {
                            this.dblRate23 = System.Convert.ToDouble(objReader["GRate23"].ToString());
                        }

                        if (objReader["GRate24"].ToString().Length > 0)
                        {
                            this.dblRate24 = System.Convert.ToDouble(objReader["GRate24"].ToString());
                        }

                        if (objReader["GRate25"].ToString().Length > 0)
                        {
                            this.dblRate25 = System.Convert.ToDouble(objReader["GRate25"].ToString());
                        }

                        if (objReader["GRate26"].ToString().Length > 0)
                        {
                            this.dblRate26 = System.Convert.ToDouble(objReader["GRate26"].ToString());
                        }

                        if (objReader["GRate27"].ToString().Length > 0)
                        {
                            this.dblRate27 = System.Convert.ToDouble(objReader["GRate27"].ToString());
                        }

                        if (objReader["GRate28"].ToString().Length > 0)
                        {
                            this.dblRate28 = System.Convert.ToDouble(objReader["GRate28"].ToString());
                        }

                        if (objReader["GRate29"].ToString().Length > 0)
                        {
                            this.dblRate29 = System.Convert.ToDouble(objReader["GRate29"].ToString());
                        }

                        if (objReader["GCost21"].ToString().Length > 0)
                        {
                            this.dblCost21 = System.Convert.ToDouble(objReader["GCost21"].ToString());
                        }

                        if (objReader["GCost22"].ToString().Length > 0)
                        {
                            this.dblCost22 = System.Convert.ToDouble(objReader["GCost22"].ToString());
                        }

                        if (objReader["GCost23"].ToString().Length > 0)
                        {
                            this.dblCost23 = System.Convert.ToDouble(objReader["GCost23"].ToString());
                        }

                        if (objReader["GCost24"].ToString().Length > 0)
                        {
                            this.dblCost24 = System.Convert.ToDouble(objReader["GCost24"].ToString());
                        }

                        if (objReader["GCost25"].ToString().Length > 0)
                        {
                            this.dblCost25 = System.Convert.ToDouble(objReader["GCost25"].ToString());
                        }

                        if (objReader["GCost26"].ToString().Length > 0)
                        {
                            this.dblCost26 = System.Convert.ToDouble(objReader["GCost26"].ToString());
                        }

                        if (objReader["GCost27"].ToString().Length > 0)
                        {
                            this.dblCost27 = System.Convert.ToDouble(objReader["GCost27"].ToString());
                        }

                        if (objReader["GCost28"].ToString().Length > 0)
                        {
                            this.dblCost28 = System.Convert.ToDouble(objReader["GCost28"].ToString());
                        }

                        if (objReader["GCost29"].ToString().Length > 0)
                        {
                            this.dblCost29 = System.Convert.ToDouble(objReader["GCost29"].ToString());
                        }

                        if (objReader["GMile2"].ToString().Length > 0)
                        {
                            this.dblMile2 = System.Convert.ToDouble(objReader["GMile2"].ToString());
                        }

                        if (objReader["GTran2"].ToString().Length > 0)
                        {
                            this.dblTran2 = System.Convert.ToDouble(objReader["GTran2"].ToString());
                        }

                    }
                    else
                    {

                        // This branch applies for any UseGradeRate value other than "Yes",
                        // including empty.
                        this.strDesc11 = objReader["Desc11"].ToString().Trim();
                        // Descriptions from the staff member's own row are always assigned, even
                        // when empty, so a blank Desc column clears the previous description.
                        this.strDesc12 = objReader["Desc12"].ToString().Trim();
                        this.strDesc13 = objReader["Desc13"].ToString().Trim();
                        this.strDesc14 = objReader["Desc14"].ToString().Trim();
                        this.strDesc15 = objReader["Desc15"].ToString().Trim();
                        this.strDesc16 = objReader["Desc16"].ToString().Trim();
                        this.strDesc17 = objReader["Desc17"].ToString().Trim();
                        this.strDesc18 = objReader["Desc18"].ToString().Trim();
                        this.strDesc19 = objReader["Desc19"].ToString().Trim();
                        this.strDesc21 = objReader["Desc21"].ToString().Trim();
                        this.strDesc22 = objReader["Desc22"].ToString().Trim();
                        this.strDesc23 = objReader["Desc23"].ToString().Trim();
                        this.strDesc24 = objReader["Desc24"].ToString().Trim();
                        this.strDesc25 = objReader["Desc25"].ToString().Trim();
                        this.strDesc26 = objReader["Desc26"].ToString().Trim();
                        this.strDesc27 = objReader["Desc27"].ToString().Trim();
                        this.strDesc28 = objReader["Desc28"].ToString().Trim();
                        this.strDesc29 = objReader["Desc29"].ToString().Trim();

                        if (objReader["RateDate"].ToString().Length > 0)
                        {
                            // RateDate here is the staff row's own date, so the date always comes
                            // from the same source as the rates it goes with.
                            this.dtRateDate = System.Convert.ToDateTime(objReader["RateDate"].ToString());
                        }

                        if (objReader["Rate11"].ToString().Length > 0)
                        {
                            // Each own-column rate, cost, Mile and Tran value keeps its previous
                            // number when blank and aborts the load when unparsable, as in the
                            // grade branch.
                            this.dblRate11 = System.Convert.ToDouble(objReader["Rate11"].ToString());
                        }

                        if (objReader["Rate12"].ToString().Length > 0)
                        {
                            this.dblRate12 = System.Convert.ToDouble(objReader["Rate12"].ToString());
                        }

                        if (objReader["Rate13"].ToString().Length > 0)
                        {
                            this.dblRate13 = System.Convert.ToDouble(objReader["Rate13"].ToString());
                        }

                        if (objReader["Rate14"].ToString().Length > 0)
                        {
                            this.dblRate14 = System.Convert.ToDouble(objReader["Rate14"].ToString());
                        }

                        if (objReader["Rate15"].ToString().Length > 0)
                        {
                            this.dblRate15 = System.Convert.ToDouble(objReader["Rate15"].ToString());
                        }

                        if (objReader["Rate16"].ToString().Length > 0)
                        {
                            this.dblRate16 = System.Convert.ToDouble(objReader["Rate16"].ToString());
                        }

                        if (objReader["Rate17"].ToString().Length > 0)
                        {
                            this.dblRate17 = System.Convert.ToDouble(objReader["Rate17"].ToString());
                        }

                        if (objReader["Rate18"].ToString().Length > 0)
                        {
                            this.dblRate18 = System.Convert.ToDouble(objReader["Rate18"].ToString());
                        }

                        if (objReader["Rate19"].ToString().Length > 0)
                        {
                            this.dblRate19 = System.Convert.ToDouble(objReader["Rate19"].ToString());
                        }

                        // The first block of own costs follows the rates in the same order as in
                        // the grade branch, so both branches set the same fields in the same
                        // sequence.
                        if (objReader["Cost11"].ToString().Length > 0)
                        {
                            this.dblCost11 = System.Convert.ToDouble(objReader["Cost11"].ToString());
                        }

                        if (objReader["Cost12"].ToString().Length > 0)
                        {
                            this.dblCost12 = System.Convert.ToDouble(objReader["Cost12"].ToString());
                        }

                        if (objReader["Cost13"].ToString().Length > 0)
                        {
                            this.dblCost13 = System.Convert.ToDouble(objReader["Cost13"].ToString());
                        }

                        if (objReader["Cost14"].ToString().Length > 0)
                        {
                            this.dblCost14 = System.Convert.ToDouble(objReader["Cost14"].ToString());
                        }

                        if (objReader["Cost15"].ToString().Length > 0)
                        {
                            this.dblCost15 = System.Convert.ToDouble(objReader["Cost15"].ToString());
                        }

                        if (objReader["Cost16"].ToString().Length > 0)
                        {
                            this.dblCost16 = System.Convert.ToDouble(objReader["Cost16"].ToString());
                        }

                        if (objReader["Cost17"].ToString().Length > 0)
                        {
                            this.dblCost17 = System.Convert.ToDouble(objReader["Cost17"].ToString());
                        }

                        if (objReader["Cost18"].ToString().Length > 0)
                        {
                            this.dblCost18 = System.Convert.ToDouble(objReader["Cost18"].ToString());
                        }

                        if (objReader["Cost19"].ToString().Length > 0)
                        {
                            this.dblCost19 = System.Convert.ToDouble(objReader["Cost19"].ToString());
                        }

                        if (objReader["Mile1"].ToString().Length > 0)
                        {
                            this.dblMile1 = System.Convert.ToDouble(objReader["Mile1"].ToString());
                        }

                        if (objReader["Tran1"].ToString().Length > 0)
                        {
                            this.dblTran1 = System.Convert.ToDouble(objReader["Tran1"].ToString());
                        }

                        // The second block of own rates begins here and mirrors the G-prefixed
                        // reads of the other branch field for field.
                        if (objReader["Rate21"].ToString().Length > 0)
                        {
                            this.dblRate21 = System.Convert.ToDouble(objReader["Rate21"].ToString());
                        }

                        if (objReader["Rate22"].ToString().Length > 0)
                        {
                            this.dblRate22 = System.Convert.ToDouble(objReader["Rate22"].ToString());
                        }

                        if (objReader["Rate23"].ToString().Length > 0)
                        {
                            this.dblRate23 = System.Convert.ToDouble(objReader["Rate23"].ToString());
                        }

                        if (objReader["Rate24"].ToString().Length > 0)
                        {
                            this.dblRate24 = System.Convert.ToDouble(objReader["Rate24"].ToString());
                        }

                        if (objReader["Rate25"].ToString().Length > 0)
                        {
                            this.dblRate25 = System.Convert.ToDouble(objReader["Rate25"].ToString());
                        }

                        if (objReader["Rate26"].ToString().Length > 0)
                        {
                            this.dblRate26 = System.Convert.ToDouble(objReader["Rate26"].ToString());
                        }

                        if (objReader["Rate27"].ToString().Length > 0)
                        {
                            this.dblRate27 = System.Convert.ToDouble(objReader["Rate27"].ToString());
                        }

                        if (objReader["Rate28"].ToString().Length > 0)
                        {
                            this.dblRate28 = System.Convert.ToDouble(objReader["Rate28"].ToString());
                        }

                        if (objReader["Rate29"].ToString().Length > 0)
                        {
                            this.dblRate29 = System.Convert.ToDouble(objReader["Rate29"].ToString());
                        }

                        if (objReader["Cost21"].ToString().Length > 0)
                        {
                            this.dblCost21 = System.Convert.ToDouble(objReader["Cost21"].ToString());
                        }

                        if (objReader["Cost22"].ToString().Length > 0)
                        {
                            this.dblCost22 = System.Convert.ToDouble(objReader["Cost22"].ToString());
                        }

                        if (objReader["Cost23"].ToString().Length > 0)
                        {
                            this.dblCost23 = System.Convert.ToDouble(objReader["Cost23"].ToString());
                        }

                        if (objReader["Cost24"].ToString().Length > 0)
                        {
                            this.dblCost24 = System.Convert.ToDouble(objReader["Cost24"].ToString());
                        }

                        if (objReader["Cost25"].ToString().Length > 0)
                        {
                            this.dblCost25 = System.Convert.ToDouble(objReader["Cost25"].ToString());
                        }

                        if (objReader["Cost26"].ToString().Length > 0)
                        {
                            this.dblCost26 = System.Convert.ToDouble(objReader["Cost26"].ToString());
                        }

                        if (objReader["Cost27"].ToString().Length > 0)
                        {
                            this.dblCost27 = System.Convert.ToDouble(objReader["Cost27"].ToString());
                        }

                        if (objReader["Cost28"].ToString().Length > 0)
                        {
                            this.dblCost28 = System.Convert.ToDouble(objReader["Cost28"].ToString());
                        }

                        if (objReader["Cost29"].ToString().Length > 0)
                        {
                            this.dblCost29 = System.Convert.ToDouble(objReader["Cost29"].ToString());
                        }

                        // Mile2 and Tran2 are the last fields written by either branch. After this
                        // point both branches continue with the cost centre fields.
                        if (objReader["Mile2"].ToString().Length > 0)
                        {
                            this.dblMile2 = System.Convert.ToDouble(objReader["Mile2"].ToString());
                        }

                        if (objReader["Tran2"].ToString().Length > 0)
                        {
                            this.dblTran2 = System.Convert.ToDouble(objReader["Tran2"].ToString());
                        }

                    }

                    if (objReader["CostCentreID"].ToString().Length > 0)
                    {
                        // This runs after the rate branch, so a failure in any rate leaves the
                        // cost centre ID and footers unloaded.
                        this.intCostCentreID = System.Convert.ToInt32(objReader["CostCentreID"].ToString());
                    }

                    // The cost centre code and name come from the join. Both are empty when
                    // CostCentreID is null or matches no row.
                    this.strCostCentreCode = objReader["CostCentreCode"].ToString().Trim();
                    this.strCostCentreName = objReader["CostCentreName"].ToString().Trim();
                    // Convert.ToString turns DBNull into an empty string. These values are not
                    // trimmed.
                    strFooterText = Convert.ToString(objReader["FooterText"]);
                    // The footer text and HTML, the individual-footer setting and the inbox folder
                    // keep any stored padding, since Convert.ToString does no trimming.
                    strFooterTextHTML = Convert.ToString(objReader["FooterTextHTML"]);
                    strUseIndividualFooter = Convert.ToString(objReader["UseIndividualFooter"]);
                    strInboxDir = Convert.ToString(objReader["InboxDir"]);

                    // Both receipt settings go through properties, not fields, and hold an empty
                    // string when NULL.
                    EmailRecipientDeliveryReceipt = Convert.ToString(objReader["EmailRecipientDeliveryReceipt"]);
                    ReadReceipt = Convert.ToString(objReader["ReadReceipt"]);
                }

                // FetchEMailData is called while objReader is still open, even when no staff row
                // was found.
                this.FetchEMailData();

                //Close Reader 
                objReader.Close();

                //All done
                objCommand.Dispose();

                // The names are looked up after the reader and command are released. When no row
                // was read, the IDs passed are whatever partner and manager IDs the object held
                // before.
                this.strPartnerName = GetStaffName(this.intPartnerID);
                // GetStaffName is called once for each ID. If intPartnerID or intManagerID was
                // never set, the value the field already held is passed.
                this.strManagerName = GetStaffName(this.intManagerID);
                // Reaching this line means no exception was raised, whether or not a row was
                // found. The true return does not by itself show that a staff row exists.
                return true;
            }
            catch (Exception exc)
            {
                // ErrorMsg gets the full exception text, including its stack trace, not just its
                // message.
                this.ErrorMsg = exc.ToString();
                this.strErrType = "System";
                // After a false return, objReader and objCommand may still refer to an open reader
                // and a live command, and the object holds whatever fields were loaded before the
                // failure.
                return false;
            }
        }


    }
}
