/*
 * Writes a staff member's details, flags and UI settings from the class's fields to the Staff
 * table, and reads or resets the version row in DbVersion. Every method except GetDBVersion
 * follows the same sequence: close the shared objConnection if it is open, reopen it, begin
 * objTransaction, build objCommand with the Add*Parameter helpers, execute, commit and return
 * true. On any exception, those methods store the exception text in strErrMsg and "System" in
 * strErrType, roll back when the transaction is still bound to a connection, and return false.
 * Because objConnection, objTransaction, objCommand, objReader and strSQL are shared fields, only
 * one of these calls should run at a time on an instance.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace RelateAdmin
{
	public partial class Staff
	{
		/// <summary>
		/// Rewrites every column named in the UPDATE below for the Staff row whose ID equals intID,
		/// taking each value from the instance fields. ExecuteNonQuery does not throw when no row
		/// matches. An intID that matches no row therefore changes nothing and still returns true.
		/// </summary>
		public bool UpdateData()
		{
			try
			{
				// SqlConnection.Open throws if the connection is already open. Closing it first
				// lets every call start from a freshly opened connection before BeginTransaction.
				if (objConnection.State == System.Data.ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();	
				// SqlClient refuses to run a command on a connection that has a pending local
				// transaction unless the command's Transaction is set. That is why the command is
				// enlisted before it executes.
				objTransaction = objConnection.BeginTransaction(); 
		
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction; 
				objCommand.Connection = objConnection;
                // Every @name in this text needs a matching parameter below, or SQL Server reports
                // it as not supplied and the catch returns false. SqlClient binds parameters by
                // name, so the order they are added in does not matter. Note that @TitleDesc fills
                // the NameTitle column, while @Title fills the Title column.
                objCommand.CommandText = "UPDATE Staff Set Code = @Code, AddrID1 = @AddrID1, AddrID2 = @AddrID2, "
					+ "Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, "
					+ "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2,"
					+ "Name = @Name, PhotoFile = @PhotoFile,"
					+ "TitleID = @TitleID, SuffixID = @SuffixID, NameTitle = @TitleDesc, FirstName = @FirstName,"
					+ "MiddleName = @MiddleName, LastName = @LastName, Suffix = @Suffix, Gender = @Gender,"
					+ "FormalSalutation = @FormalSalutation, InformalSalutation = @InformalSalutation, "
					+ "OfficeID = @OfficeID, DeptID = @DeptID, StaffType = @StaffType,"
					+ "PartnerID = @PartnerID, ManagerID = @ManagerID, GradeID = @GradeID, Title = @Title,"
					+ "MailUserName = @MailUserName, MailUserPassword = @MailUserPassword,"
					+ "POPServer = @POPServer, POPPort = @POPPort, SMTPServer = @SMTPServer,"
					+ "SMTPPort = @SMTPPort, AttachmentStore = @AttachmentStore, KeepMail = @KeepMail, "
					+ "Password = @Password,"
					+ "SendMail = @SendMail, ServerMailCheck = @ServerMailCheck, PhoneIPAddress = @PhoneIPAddress, "
					+ "PhonePrefix = @PhonePrefix, StatusID = @StatusID, TakeOnDate = @TakeOnDate, "
					+ "LeavingDate = @LeavingDate,"
					+ "DefWIPID = @DefWIPID, DefNonChWIPID = @DefNonChWIPID, AccUnits = @AccUnits, BudgetOn = @BudgetOn,"
					+ "BudgetCh = @BudgetCh, BudgetNonCh = @BudgetNonCh, UseGradeRate = @UseGradeRate,"
					+ "RateDate = @RateDate, Rate11 = @Rate11, Rate12 = @Rate12, Rate13 = @Rate13,"
					+ "Rate14 = @Rate14, Rate15 = @Rate15, Rate16 = @Rate16, Rate17 = @Rate17,"
					+ "Rate18 = @Rate18, Rate19 = @Rate19, Desc11 = @Desc11, Desc12 = @Desc12,"
					+ "Desc13 = @Desc13, Desc14 = @Desc14, Desc15 = @Desc15, Desc16 = @Desc16,"
					+ "Desc17 = @Desc17, Desc18 = @Desc18, Desc19 = @Desc19, Cost11 = @Cost11,"
					+ "Cost12 = @Cost12, Cost13 = @Cost13, Cost14 = @Cost14, Cost15 = @Cost15,"
					+ "Cost16 = @Cost16, Cost17 = @Cost17, Cost18 = @Cost18, Cost19 = @Cost19,"
					+ "Mile1 = @Mile1, Tran1 = @Tran1, Rate21 = @Rate21, Rate22 = @Rate22,"
					+ "Rate23 = @Rate23, Rate24 = @Rate24, Rate25 = @Rate25, Rate26 = @Rate26,"
					+ "Rate27 = @Rate27, Rate28 = @Rate28, Rate29 = @Rate29, Desc21 = @Desc21,"
					+ "Desc22 = @Desc22, Desc23 = @Desc23, Desc24 = @Desc24, Desc25 = @Desc25,"
					+ "Desc26 = @Desc26, Desc27 = @Desc27, Desc28 = @Desc28, Desc29 = @Desc29,"
					+ "Cost21 = @Cost21, Cost22 = @Cost22, Cost23 = @Cost23, Cost24 = @Cost24,"
					+ "Cost25 = @Cost25, Cost26 = @Cost26, Cost27 = @Cost27, Cost28 = @Cost28,"
					+ "Cost29 = @Cost29, Mile2 = @Mile2, Tran2 = @Tran2,"
					+ "Qualification = @Qualification,"
					+ "QualificationDesc = @QualificationDesc, DateOfBirth = @DateOfBirth,"
					+ "MaritalStatusID = @MaritalStatusID, SpouseName = @SpouseName,"
					+ "Categories = @Categories, CategoriesDesc = @CategoriesDesc, OutOfOffice = @OutOfOffice, "
					+ "OutOfOfficeUntil = @OutOfOfficeUntil, AlternativeStaffID = @AlternativeStaffID, "
					+ "OutOfOfficeMessage = @OutOfOfficeMessage, "
					+ "AccessGrpID = @AccessGrpID,"
					+ "AccessType = @AccessType, LogMachine = @LogMachine, " 
					+ "AccUnits1 = @AccUnits1, AccUnits2 = @AccUnits2, AccUnits3 = @AccUnits3, AccUnits4 = @AccUnits4, "
					+ "AccUnits5 = @AccUnits5, AccUnits6 = @AccUnits6, AccUnits7 = @AccUnits7,"
					+ "UseWIPSetup = @UseWIPSetup, CostCentreID = @CostCentreID, AutoSendReceive = @AutoSendReceive, "
					+ "SaveEMailasPrivate = @SaveEMailasPrivate, Frequency = @Frequency, "
					+ "SendMailUsingInternet = @SendMailUsingInternet, RepForUsingOutlook = @RepForUsingOutlook, "
					+ "ShowNewPhoneAlart = @ShowNewPhoneAlart,"
					+ "ShowNewFaxAlert=@ShowNewFaxAlert, ShowNewDocumentAlert=@ShowNewDocumentAlert,ShowNewMemoAlert=@ShowNewMemoAlert,"
					+ "ShowNewScannDocAlert=@ShowNewScannDocAlert, "
					+ "ShowNewMailAlart = @ShowNewMailAlart, MailTransfer = @MailTransfer, "
					+ "SMSSubscriberID = @SMSSubscriberID, SMSSubscriberPwd = @SMSSubscriberPwd, "
					+ "SMSCallBackNumber = @SMSCallBackNumber, LastChangedBy = @LastChangedBy,"
					+ "LastChangedOn = @LastChangedOn, TSAlert = @TSAlert, TSFreq = @TSFreq,"
					+ "TSTolerance = @TSTolerance,TSMonitoringStartDate = @TSMonitoringStartDate," 
					+ "Sysadm=@Sysadm,ShowTenClients=@ShowTenClients,SetEMailasPrivate = @SetEMailasPrivate,CallTypeID=@CallTypeID "

					+ "Where ID = @ID ";
	
				// @ID feeds only the WHERE clause. All other parameters are column values.
				AddIntParameter(objCommand, "@ID", intID);
				AddCharParameter(objCommand, "@Code", strCode);
				AddIntParameter(objCommand, "@AddrID1", intAddrID1);
				AddIntParameter(objCommand, "@AddrID2", intAddrID2);
				AddCharParameter(objCommand, "@Phone1", Phone1);
				AddCharParameter(objCommand, "@Phone2", Phone2);
				AddCharParameter(objCommand, "@Mobile1", Mobile1);
				AddCharParameter(objCommand, "@Mobile2", Mobile2);
				AddCharParameter(objCommand, "@Fax", Fax);
				AddCharParameter(objCommand, "@Email1", Email1);
				AddCharParameter(objCommand, "@Email2", Email2);
				AddCharParameter(objCommand, "@Web", Web);
				AddCharParameter(objCommand, "@Other1", Other1);
				AddCharParameter(objCommand, "@Other2", Other2);
				AddCharParameter(objCommand, "@Name", strName);
				AddNTextParameter(objCommand, "@PhotoFile", strPhotoFile);
				AddIntParameter(objCommand, "@TitleID", TitleID);
				AddIntParameter(objCommand, "@SuffixID", SuffixID);
				AddCharParameter(objCommand, "@TitleDesc", TitleDesc);
				AddCharParameter(objCommand, "@FirstName", FirstName);
				AddCharParameter(objCommand, "@MiddleName", MiddleName);
				AddCharParameter(objCommand, "@LastName", LastName);
				AddCharParameter(objCommand, "@Suffix", Suffix);
				AddCharParameter(objCommand, "@Gender", Gender);
				AddCharParameter(objCommand, "@FormalSalutation", FormalSalutation);
				AddCharParameter(objCommand, "@InformalSalutation", InformalSalutation);
				AddIntParameter(objCommand, "@OfficeID", intOfficeID);
				AddIntParameter(objCommand, "@DeptID", intDeptID);
				AddCharParameter(objCommand, "@StaffType", strStaffType);
				AddIntParameter(objCommand, "@PartnerID", intPartnerID);
				AddIntParameter(objCommand, "@ManagerID", intManagerID);
				AddIntParameter(objCommand, "@GradeID", intGradeID);
				AddCharParameter(objCommand, "@Title", strTitle);
				AddCharParameter(objCommand, "@MailUserName", strMailUserName);
				AddCharParameter(objCommand, "@MailUserPassword", strMailUserPassword);
				AddCharParameter(objCommand, "@POPServer", strPOPServer);
				AddIntParameter(objCommand, "@POPPort", intPOPPort);
				AddCharParameter(objCommand, "@SMTPServer", strSMTPServer);
				AddIntParameter(objCommand, "@SMTPPort", intSMTPPort);
				AddCharParameter(objCommand, "@AttachmentStore", strAttachmentStore);
				AddCharParameter(objCommand, "@KeepMail", strKeepMail);
				AddCharParameter(objCommand, "@Password", strPassword);
				AddCharParameter(objCommand, "@SendMail", strSendMail);
				AddCharParameter(objCommand, "@ServerMailCheck", strServerMailCheck);
				AddCharParameter(objCommand, "@PhoneIPAddress", strPhoneIPAddress);
				AddIntParameter(objCommand, "@PhonePrefix", intPhonePrefix);
				AddIntParameter(objCommand, "@StatusID", intStatusID);
				AddDateParameter(objCommand, "@TakeOnDate", dtTakeOnDate);
				AddDateParameter(objCommand, "@LeavingDate", dtLeavingDate);
				AddIntParameter(objCommand, "@DefWIPID", intDefWIPID);
				AddIntParameter(objCommand, "@DefNonChWIPID", intDefNonChWIPID);
				AddDblParameter(objCommand, "@AccUnits", dblAccUnits);
				AddCharParameter(objCommand, "@BudgetOn", strBudgetOn);
				AddDblParameter(objCommand, "@BudgetCh", dblBudgetCh);
				AddDblParameter(objCommand, "@BudgetNonCh", dblBudgetNonCh);
				AddCharParameter(objCommand, "@UseGradeRate", strUseGradeRate);
				AddIntParameter(objCommand, "@AccessGrpID", intAccessGrpID);
				AddCharParameter(objCommand, "@AccessType", strAccessType);
				AddCharParameter(objCommand, "@LogMachine", strLogMachine);
				// These three parameters are created with a type but no value, and their values
				// are set a few lines below. In SqlClient, a parameter whose Value is a C# null
				// (rather than DBNull) counts as not supplied. A null strTSFreq or strTSTolerance
				// therefore makes the statement fail, and the method returns false.
				objCommand.Parameters.Add(new SqlParameter("@TSAlert", SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@TSFreq", SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@TSTolerance", SqlDbType.VarChar));
				AddDateParameter(objCommand, "@TSMonitoringStartDate", dtTSMonitoringStartDate);
				// Boolean fields are stored as the text "Yes" or "No". The same convention is used
				// for AutoSendReceive, the e-mail privacy flags and the alert flags further down.
				if(boolTSAlert)
					objCommand.Parameters["@TSAlert"].Value = "Yes";
				else
					objCommand.Parameters["@TSAlert"].Value = "No";
				objCommand.Parameters["@TSFreq"].Value = strTSFreq;
				objCommand.Parameters["@TSTolerance"].Value = strTSTolerance;

				// The comparison is exact and case-sensitive. Only "Yes" chooses grade rates;
				// "yes" or null falls to the else branch and saves the personal rates. With grade
				// rates on, RateDate gets dtNull, and each of the two sets is blanked: nine Rate,
				// nine Desc and nine Cost values, plus one Mile and one Tran. Numbers become 0 and
				// descriptions become empty strings. Rates kept earlier for this staff member are
				// overwritten in the row, not left in place.
				if(strUseGradeRate == "Yes")
				{
					AddDateParameter(objCommand, "@RateDate", dtNull);
					AddDblParameter(objCommand, "@Rate11", 0);
					AddDblParameter(objCommand, "@Rate12", 0);
					AddDblParameter(objCommand, "@Rate13", 0);
					AddDblParameter(objCommand, "@Rate14", 0);
					AddDblParameter(objCommand, "@Rate15", 0);
					AddDblParameter(objCommand, "@Rate16", 0);
					AddDblParameter(objCommand, "@Rate17", 0);
					AddDblParameter(objCommand, "@Rate18", 0);
					AddDblParameter(objCommand, "@Rate19", 0);
					AddCharParameter(objCommand, "@Desc11", "");
					AddCharParameter(objCommand, "@Desc12", "");
					AddCharParameter(objCommand, "@Desc13", "");
					AddCharParameter(objCommand, "@Desc14", "");
					AddCharParameter(objCommand, "@Desc15", "");
					AddCharParameter(objCommand, "@Desc16", "");
					AddCharParameter(objCommand, "@Desc17", "");
					AddCharParameter(objCommand, "@Desc18", "");
					AddCharParameter(objCommand, "@Desc19", "");
					AddDblParameter(objCommand, "@Cost11", 0);
					AddDblParameter(objCommand, "@Cost12", 0);
					AddDblParameter(objCommand, "@Cost13", 0);
					AddDblParameter(objCommand, "@Cost14", 0);
					AddDblParameter(objCommand, "@Cost15", 0);
					AddDblParameter(objCommand, "@Cost16", 0);
					AddDblParameter(objCommand, "@Cost17", 0);
					AddDblParameter(objCommand, "@Cost18", 0);
					AddDblParameter(objCommand, "@Cost19", 0);
					AddDblParameter(objCommand, "@Mile1", 0);
					AddDblParameter(objCommand, "@Tran1", 0);
					AddDblParameter(objCommand, "@Rate21", 0);
					AddDblParameter(objCommand, "@Rate22", 0);
					AddDblParameter(objCommand, "@Rate23", 0);
					AddDblParameter(objCommand, "@Rate24", 0);
					AddDblParameter(objCommand, "@Rate25", 0);
					AddDblParameter(objCommand, "@Rate26", 0);
					AddDblParameter(objCommand, "@Rate27", 0);
					AddDblParameter(objCommand, "@Rate28", 0);
					AddDblParameter(objCommand, "@Rate29", 0);
					AddCharParameter(objCommand, "@Desc21", "");
					AddCharParameter(objCommand, "@Desc22", "");
					AddCharParameter(objCommand, "@Desc23", "");
					AddCharParameter(objCommand, "@Desc24", "");
					AddCharParameter(objCommand, "@Desc25", "");
					AddCharParameter(objCommand, "@Desc26", "");
					AddCharParameter(objCommand, "@Desc27", "");
					AddCharParameter(objCommand, "@Desc28", "");
					AddCharParameter(objCommand, "@Desc29", "");
					AddDblParameter(objCommand, "@Cost21", 0);
					AddDblParameter(objCommand, "@Cost22", 0);
					AddDblParameter(objCommand, "@Cost23", 0);
					AddDblParameter(objCommand, "@Cost24", 0);
					AddDblParameter(objCommand, "@Cost25", 0);
					AddDblParameter(objCommand, "@Cost26", 0);
					AddDblParameter(objCommand, "@Cost27", 0);
					AddDblParameter(objCommand, "@Cost28", 0);
					AddDblParameter(objCommand, "@Cost29", 0);
					AddDblParameter(objCommand, "@Mile2", 0);
					AddDblParameter(objCommand, "@Tran2", 0);
				}
				else
				{
					// Without grade rates, the staff member's own rate date and both rate sets are
					// saved exactly as held in the fields.
					AddDateParameter(objCommand, "@RateDate", dtRateDate);
					AddDblParameter(objCommand, "@Rate11", dblRate11);
					AddDblParameter(objCommand, "@Rate12", dblRate12);
					AddDblParameter(objCommand, "@Rate13", dblRate13);
					AddDblParameter(objCommand, "@Rate14", dblRate14);
					AddDblParameter(objCommand, "@Rate15", dblRate15);
					AddDblParameter(objCommand, "@Rate16", dblRate16);
					AddDblParameter(objCommand, "@Rate17", dblRate17);
					AddDblParameter(objCommand, "@Rate18", dblRate18);
					AddDblParameter(objCommand, "@Rate19", dblRate19);
					AddCharParameter(objCommand, "@Desc11", strDesc11);
					AddCharParameter(objCommand, "@Desc12", strDesc12);
					AddCharParameter(objCommand, "@Desc13", strDesc13);
					AddCharParameter(objCommand, "@Desc14", strDesc14);
					AddCharParameter(objCommand, "@Desc15", strDesc15);
					AddCharParameter(objCommand, "@Desc16", strDesc16);
					AddCharParameter(objCommand, "@Desc17", strDesc17);
					AddCharParameter(objCommand, "@Desc18", strDesc18);
					AddCharParameter(objCommand, "@Desc19", strDesc19);
					AddDblParameter(objCommand, "@Cost11", dblCost11);
					AddDblParameter(objCommand, "@Cost12", dblCost12);
					AddDblParameter(objCommand, "@Cost13", dblCost13);
					AddDblParameter(objCommand, "@Cost14", dblCost14);
					AddDblParameter(objCommand, "@Cost15", dblCost15);
					AddDblParameter(objCommand, "@Cost16", dblCost16);
					AddDblParameter(objCommand, "@Cost17", dblCost17);
					AddDblParameter(objCommand, "@Cost18", dblCost18);
					AddDblParameter(objCommand, "@Cost19", dblCost19);
					AddDblParameter(objCommand, "@Mile1", dblMile1);
					AddDblParameter(objCommand, "@Tran1", dblTran1);
					AddDblParameter(objCommand, "@Rate21", dblRate21);
					AddDblParameter(objCommand, "@Rate22", dblRate22);
					AddDblParameter(objCommand, "@Rate23", dblRate23);
					AddDblParameter(objCommand, "@Rate24", dblRate24);
					AddDblParameter(objCommand, "@Rate25", dblRate25);
					AddDblParameter(objCommand, "@Rate26", dblRate26);
					AddDblParameter(objCommand, "@Rate27", dblRate27);
					AddDblParameter(objCommand, "@Rate28", dblRate28);
					AddDblParameter(objCommand, "@Rate29", dblRate29);
					AddCharParameter(objCommand, "@Desc21", strDesc21);
					AddCharParameter(objCommand, "@Desc22", strDesc22);
					AddCharParameter(objCommand, "@Desc23", strDesc23);
					AddCharParameter(objCommand, "@Desc24", strDesc24);
					AddCharParameter(objCommand, "@Desc25", strDesc25);
					AddCharParameter(objCommand, "@Desc26", strDesc26);
					AddCharParameter(objCommand, "@Desc27", strDesc27);
					AddCharParameter(objCommand, "@Desc28", strDesc28);
					AddCharParameter(objCommand, "@Desc29", strDesc29);
					AddDblParameter(objCommand, "@Cost21", dblCost21);
					AddDblParameter(objCommand, "@Cost22", dblCost22);
					AddDblParameter(objCommand, "@Cost23", dblCost23);
					AddDblParameter(objCommand, "@Cost24", dblCost24);
					AddDblParameter(objCommand, "@Cost25", dblCost25);
					AddDblParameter(objCommand, "@Cost26", dblCost26);
					AddDblParameter(objCommand, "@Cost27", dblCost27);
					AddDblParameter(objCommand, "@Cost28", dblCost28);
					AddDblParameter(objCommand, "@Cost29", dblCost29);
					AddDblParameter(objCommand, "@Mile2", dblMile2);
					AddDblParameter(objCommand, "@Tran2", dblTran2);
				}
				AddNTextParameter(objCommand, "@Qualification", strQualification);
				AddNTextParameter(objCommand, "@QualificationDesc", strQualificationDesc);
				AddDateParameter(objCommand, "@DateOfBirth", dtDateOfBirth);
				AddIntParameter(objCommand, "@MaritalStatusID", intMaritalStatusID);
				AddCharParameter(objCommand, "@SpouseName", strSpouseName);
				AddNTextParameter(objCommand, "@Categories", strCategories);
				AddNTextParameter(objCommand, "@CategoriesDesc", strCategoriesDesc);
				AddCharParameter(objCommand, "@OutOfOffice", strOutOfOffice);
				AddDateParameter(objCommand, "@OutOfOfficeUntil", dtOutOfOfficeUntil);
				AddIntParameter(objCommand, "@AlternativeStaffID", intAlternativeStaffID);
				AddNTextParameter(objCommand, "@OutOfOfficeMessage", strOutOfOfficeMessage);

				AddDblParameter(objCommand, "@AccUnits1", dblAccUnits1);
				AddDblParameter(objCommand, "@AccUnits2", dblAccUnits2);
				AddDblParameter(objCommand, "@AccUnits3", dblAccUnits3);
				AddDblParameter(objCommand, "@AccUnits4", dblAccUnits4);
				AddDblParameter(objCommand, "@AccUnits5", dblAccUnits5);
				AddDblParameter(objCommand, "@AccUnits6", dblAccUnits6);
				AddDblParameter(objCommand, "@AccUnits7", dblAccUnits7);
				AddCharParameter(objCommand, "@UseWIPSetup", strUseWIPSetup);
				AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
				// Each bool becomes "Yes" or "No" as a Char parameter, matching the stored text
				// convention.
				if(boolAutoSendReceive)
					AddCharParameter(objCommand, "@AutoSendReceive","Yes");
				else
					AddCharParameter(objCommand, "@AutoSendReceive","No");

                if(boolSaveEMailasPrivate)
					AddCharParameter(objCommand, "@SaveEMailasPrivate","Yes");
				else
					AddCharParameter(objCommand, "@SaveEMailasPrivate","No");
                if(boolSetEMailasPrivate)
					AddCharParameter(objCommand, "@SetEMailasPrivate","Yes");
				else
					AddCharParameter(objCommand, "@SetEMailasPrivate","No");

				AddIntParameter(objCommand, "@Frequency", intFrequency);
				AddCharParameter(objCommand, "@SendMailUsingInternet", strSendMailUsingInternet);
				AddCharParameter(objCommand, "@RepForUsingOutlook", strRepForUsingOutlook);
				// The five alert flags are bools turned into "Yes" or "No". By contrast,
				// @ShowNewMailAlart, @SendMailUsingInternet and @RepForUsingOutlook are passed
				// straight from string fields. Whatever text those strings hold is stored
				// unchanged.
				if( boolShowNewPhoneAlart )
					AddCharParameter(objCommand, "@ShowNewPhoneAlart", "Yes");
				else
					AddCharParameter(objCommand, "@ShowNewPhoneAlart", "No");
				if( boolShowNewFaxAlart )
					AddCharParameter(objCommand, "@ShowNewFaxAlert", "Yes");
				else
					AddCharParameter(objCommand, "@ShowNewFaxAlert", "No");
				if( boolShowNewDocumentAlart )
					AddCharParameter(objCommand, "@ShowNewDocumentAlert", "Yes");
				else
					AddCharParameter(objCommand, "@ShowNewDocumentAlert", "No");
				if( boolShowNewMemoAlart )
					AddCharParameter(objCommand, "@ShowNewMemoAlert", "Yes");
				else
					AddCharParameter(objCommand, "@ShowNewMemoAlert", "No");
                if( boolShowNewScannDocAlart )
					AddCharParameter(objCommand, "@ShowNewScannDocAlert", "Yes");
				else
					AddCharParameter(objCommand, "@ShowNewScannDocAlert", "No");
				AddCharParameter(objCommand, "@ShowNewMailAlart", strShowNewMailAlart);
				AddCharParameter(objCommand, "@MailTransfer", strMailTransfer);
				AddCharParameter(objCommand, "@SMSSubscriberID", strSMSSubscriberID);
				AddCharParameter(objCommand, "@SMSSubscriberPwd", strSMSSubscriberPwd);
				AddCharParameter(objCommand, "@SMSCallBackNumber", strSMSCallBackNumber);

				// LastChangedBy and LastChangedOn come from fields the caller sets. This method
				// does not stamp the current user or time itself.
				AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
				AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
				// The @ShowTenClients parameter takes its value from ShowLastTenClients, and
				// @Sysadm from Sysadm.
				AddCharParameter(objCommand, "@Sysadm", Sysadm);
				AddCharParameter(objCommand, "@ShowTenClients", ShowLastTenClients);

				AddIntParameter(objCommand, "@CallTypeID", CallTypeID);

				// Commit runs only after ExecuteNonQuery returns. A failing statement jumps to the
				// catch, so no partial write is committed.
				objCommand.ExecuteNonQuery(); 
				objCommand.Parameters.Clear();	
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(System.Exception err)
			{
				// err.ToString() keeps the exception type, message and stack trace, not just the
				// message, for the caller to read from strErrMsg.
				strErrMsg = err.ToString();
				strErrType = "System";
				// After a commit or rollback, a SqlTransaction's Connection is null. Suppose Open
				// or BeginTransaction throws: objTransaction still holds the previous call's
				// committed transaction. Its Connection is null, so no Rollback is attempted on
				// it.
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if(objCommand != null) objCommand.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Updates only the ShowNewScannDocAlert column of the row with ID intID, from
		/// boolShowNewScannDocAlart. It uses the same open, transaction, commit and rollback
		/// pattern as UpdateData, and leaves all other columns untouched.
		/// </summary>
		public bool UpdateScannDocumentData()
		{
			try
			{
				if (objConnection.State == System.Data.ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();	
				objTransaction = objConnection.BeginTransaction(); 
	
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction; 
				objCommand.Connection = objConnection;
				objCommand.CommandText = "UPDATE Staff Set ShowNewScannDocAlert=@ShowNewScannDocAlert Where ID = @ID ";
	
				AddIntParameter(objCommand, "@ID", intID);

				if( boolShowNewScannDocAlart )
					AddCharParameter(objCommand, "@ShowNewScannDocAlert", "Yes");
				else
					AddCharParameter(objCommand, "@ShowNewScannDocAlert", "No");

			

				objCommand.ExecuteNonQuery(); 
				objCommand.Parameters.Clear();	
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(System.Exception err)
			{
				strErrMsg = err.ToString();
				strErrType = "System";
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if(objCommand != null) objCommand.Dispose();
				return false;
			}
		}
		
		/// <summary>
		/// Returns the Version2 text from the first row the reader yields. Unlike the write
		/// methods, it neither opens nor closes objConnection, so the connection must already be
		/// open. ExecuteReader on a closed connection throws, and this method then returns "0.00".
		/// An empty table returns "", and any other error also returns "0.00".
		/// </summary>
		public string GetDBVersion()
		{
			string strDBVersion = "";

			// The query has no ORDER BY. If DbVersion holds several rows, which row comes first is
			// not fixed.
			strSQL = "SELECT Version2 from DBVersion";
			
			try
			{
				objCommand = new SqlCommand(strSQL,objConnection);
				objReader=objCommand.ExecuteReader();

				if(objReader.Read())
				{
					// A NULL Version2 arrives as DBNull, whose ToString is "", so the result is an
					// empty string.
					strDBVersion = objReader["Version2"].ToString();
				}
				objReader.Close();
				objCommand.Dispose();
		
				return strDBVersion;
			}
			catch(System.Exception err)
			{
				strErrMsg = err.ToString();
				strErrType = "System";
				return "0.00";
			}
		}
		
		/// <summary>
		/// Makes DbVersion hold strVersion in Version2. It counts the rows first, then either
		/// updates the existing rows or inserts a first row. The count query runs before the
		/// transaction is opened, and only the write is inside the transaction.
		/// </summary>
		public bool ResetDBVersion(string strVersion)
		{
			int intDBVersion=0;
			
			try
			{
				if (objConnection.State == System.Data.ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();	
				
				//Checking if there is existing record
				objCommand = new SqlCommand();
				
				// The count alone decides between UPDATE and INSERT.
				strSQL = "SELECT COUNT(*) AS RECCOUNT from DbVersion";
				
				objCommand = new SqlCommand(strSQL,objConnection);
				objReader=objCommand.ExecuteReader();
				if(objReader.Read())
				{
					// COUNT(*) comes back as an int. The value is converted through its string
					// form, so a count of 3 becomes "3" and then 3.
					intDBVersion = Convert.ToInt32(objReader["RECCOUNT"].ToString());
				}
				objReader.Close();
				objCommand.Dispose();

				// The reader is closed before BeginTransaction. Without multiple active result
				// sets, SqlClient refuses a new transaction or command on a connection that has an
				// open reader.
				objTransaction = objConnection.BeginTransaction(); 
		
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction; 
				objCommand.Connection = objConnection;
				// The UPDATE has no WHERE clause, so every row receives the new version. For
				// example, a count of 2 updates both rows. A count of 0 inserts one row of
				// strVersion, 1, 1, 1 into Version2, UIVersion, ReportVersion and DLVersion.
				if(intDBVersion > 0)
					objCommand.CommandText = "UPDATE DbVersion SET Version2 = @Version";
				else
					objCommand.CommandText = "INSERT INTO DbVersion (Version2, UIVersion, ReportVersion, DLVersion) VALUES (@Version, 1, 1, 1)";
				AddCharParameter(objCommand, "@Version", strVersion);
	
				objCommand.ExecuteNonQuery(); 
				objCommand.Parameters.Clear();	
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(System.Exception err)
			{
				strErrMsg = err.ToString();
				strErrType = "System";
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if(objCommand != null) objCommand.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Saves MenuSettings, SBarSettings, SBarStyle, DefItemTag and the passed LockGridSettings
		/// for the row with ID intID. GridSettings is written only when LockGridSettings is "No" or
		/// an empty string. For example, "Yes" stores the lock and keeps the existing GridSettings.
		/// A null LockGridSettings matches neither test, so the grid is not written in that case
		/// either.
		/// </summary>
		public bool SaveSettings(string LockGridSettings)
		{
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();

                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();

                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // This local strSQL hides the class-level strSQL used by GetDBVersion and
                // ResetDBVersion. The statement built here therefore does not overwrite that
                // field.
                string strSQL = "";
                strSQL = "UPDATE Staff Set MenuSettings = @MenuSettings, SBarSettings = @SBarSettings, SBarStyle = @SBarStyle, DefItemTag = @DefItemTag, LockGridSettings=@LockGridSettings ";
                // The SET list already ends with a column, so the appended text starts with a
                // comma. The WHERE clause is added after it.
                if (LockGridSettings == "No" || LockGridSettings == "")
                {
                    strSQL += " ,GridSettings = @GridSettings ";
                }
                strSQL += " Where ID = @ID";
                objCommand.CommandText = strSQL;

                AddIntParameter(objCommand, "@ID", intID);
                AddNTextParameter(objCommand, "@MenuSettings", strMenuSettings);
                AddNTextParameter(objCommand, "@SBarSettings", strSBarSettings);
                AddCharParameter(objCommand, "@SBarStyle", strSBarStyle);
                // @GridSettings is added even when the SQL text does not reference it. SQL Server
                // accepts a declared parameter that the statement never uses, so the locked case
                // still runs.
                AddNTextParameter(objCommand, "@GridSettings", strGridSettings);
                AddIntParameter(objCommand, "@DefItemTag", intDefItemTag);
                AddCharParameter(objCommand, "@LockGridSettings", LockGridSettings);
                objCommand.ExecuteNonQuery();

                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception err)
            {
                strErrMsg = err.ToString();
                strErrType = "System";
                if (objTransaction != null && objTransaction.Connection != null)
                    objTransaction.Rollback();
                if(objCommand != null) objCommand.Dispose();
                return false;
            }
		}

		/// <summary>
		/// Writes only the GridSettings column from strGridSettings for the row with ID intID.
		/// Unlike SaveSettings(string), it ignores any lock flag.
		/// </summary>
		public bool SaveGridSettings()
		{
			try
			{
				if (objConnection.State == System.Data.ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();	
				objTransaction = objConnection.BeginTransaction(); 
		
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction; 
				objCommand.Connection = objConnection;
				 string strSQL ="";
				strSQL = "UPDATE Staff Set " ;
		
					strSQL += "GridSettings = @GridSettings " ;
					strSQL += " Where ID = @ID";
				 objCommand.CommandText = strSQL;
				
				AddIntParameter(objCommand, "@ID", intID);			
					
					AddNTextParameter(objCommand, "@GridSettings", strGridSettings);
				
				
				objCommand.ExecuteNonQuery(); 
					
				objCommand.Parameters.Clear();	
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(System.Exception err)
			{
				strErrMsg = err.ToString();
				strErrType = "System";
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if(objCommand != null) objCommand.Dispose();
				return false;
			}
		}

		
		/// <summary>
		/// Saves menu, status bar, grid settings and default item tag for the row with ID intID in
		/// one statement. GridSettings is always written here, and the LockGridSettings column is
		/// left as it is.
		/// </summary>
		public bool SaveSettings()
		{
			try
			{
				if (objConnection.State == System.Data.ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();	
				objTransaction = objConnection.BeginTransaction(); 
	
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction; 
				objCommand.Connection = objConnection;
				objCommand.CommandText = "UPDATE Staff Set MenuSettings = @MenuSettings, SBarSettings = @SBarSettings, SBarStyle = @SBarStyle, GridSettings = @GridSettings, DefItemTag = @DefItemTag Where ID = @ID";
	
				AddIntParameter(objCommand, "@ID", intID);
				AddNTextParameter(objCommand, "@MenuSettings", strMenuSettings);
				AddNTextParameter(objCommand, "@SBarSettings", strSBarSettings);
				AddCharParameter(objCommand, "@SBarStyle", strSBarStyle);
				AddNTextParameter(objCommand, "@GridSettings", strGridSettings);
				AddIntParameter(objCommand, "@DefItemTag", intDefItemTag);
				
				objCommand.ExecuteNonQuery(); 
					
				objCommand.Parameters.Clear();	
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(System.Exception err)
			{
				strErrMsg = err.ToString();
				strErrType = "System";
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if(objCommand != null) objCommand.Dispose();
				return false;
			}
		}
		
		/// <summary>
		/// Clears MenuSettings, SBarSettings, SBarStyle and GridSettings2 to empty strings and
		/// deletes the staff member's rows in the GridSettings table. An intStfID of 0 applies both
		/// steps to every staff ID above 0; any other value targets just that ID. Both statements
		/// share one transaction, so either both take effect or, after a failure and rollback,
		/// neither does.
		/// </summary>
		public bool ResetAllUISettings(int intStfID)
		{
			try
			{
				if (objConnection.State == System.Data.ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();	
				objTransaction = objConnection.BeginTransaction(); 
	
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction; 
				objCommand.Connection = objConnection;
				// The id is placed into the SQL as text. An int's ToString gives only digits and
				// an optional minus sign, so 12 yields "WHERE ID = 12".
				if(intStfID == 0)
					objCommand.CommandText = "UPDATE Staff SET MenuSettings = '', SBarSettings = '', SBarStyle = '', GridSettings2 = '' WHERE ID > 0";
				else
					objCommand.CommandText = "UPDATE Staff SET MenuSettings = '', SBarSettings = '', SBarStyle = '', GridSettings2 = '' WHERE ID = " + intStfID.ToString();

				objCommand.ExecuteNonQuery(); 
				objCommand.Parameters.Clear();	

 				// The same command object is reused for the delete and stays enlisted in the
 				// transaction from above. Only its text changes.
 				if(intStfID == 0)
					objCommand.CommandText = "Delete from GridSettings WHERE StaffID > 0";
				else
					objCommand.CommandText = "Delete from GridSettings WHERE StaffID = " + intStfID.ToString();

				objCommand.ExecuteNonQuery(); 
				objCommand.Parameters.Clear();	
				
				// The commit comes after both statements, so a failure in the delete also undoes
				// the cleared Staff columns.
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(System.Exception err)
			{
				strErrMsg = err.ToString();
				strErrType = "System";
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if(objCommand != null) objCommand.Dispose();
				return false;
			}
		}		
	}
	
}
