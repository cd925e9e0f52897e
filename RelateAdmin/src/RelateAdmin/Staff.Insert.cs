/*
 * Writes one Staff row from this object's fields inside a transaction, then returns the ID that
 * GetID finds for the new code. On any exception it stores the error text and type, rolls back if
 * the transaction is still open, and returns 0. Parameters are bound by name, so the order of the
 * Add calls need not follow the column list. The personal rate block depends on UseGradeRate, and
 * several boolean fields are stored as "Yes" or "No" text.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace RelateAdmin
{
	public partial class Staff
	{
		/// <summary>
		/// Returns the new row's ID on success and 0 on failure; on failure, strErrMsg and
		/// strErrType hold the details.
		/// </summary>
		public int InsertData()
		{
			try
			{
				// Closing an already open connection first means the transaction always starts on
				// a freshly opened connection.
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();
				// The transaction is kept in a field so the catch block can roll it back.
				objTransaction = objConnection.BeginTransaction();

				// A command on a connection with a pending local transaction must have that
				// transaction assigned, or SqlClient refuses to execute it.
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				// Columns pair with values by position, so a new column needs a name here, a
				// placeholder at the same position and a parameter below. A placeholder with no
				// parameter fails with a must-declare-scalar-variable error. NameTitle takes
				// @TitleDesc, while @Title fills Title.
				objCommand.CommandText = "INSERT INTO Staff " +
					"(Code, Name, PhotoFile, TitleID, SuffixID, NameTitle, FirstName, MiddleName, LastName, Suffix, Gender, " +
					"FormalSalutation, InformalSalutation, AddrID1, AddrID2, Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, " +
					"Email2, Web, Other1, Other2," +
					"OfficeID, DeptID, " +
					"StaffType, PartnerID, ManagerID, GradeID, Title, MailUserName, MailUserPassword, POPServer, POPPort," +
					"SMTPServer, SMTPPort, AttachmentStore, KeepMail, AccessGrpID, Password, SendMail, ServerMailCheck, PhoneIPAddress," +
					"PhonePrefix, StatusID, TakeOnDate, LeavingDate,DefWIPID, DefNonChWIPID, AccUnits, BudgetOn, BudgetCh," +
					"BudgetNonCh, UseGradeRate, RateDate, Rate11, Rate12, Rate13, Rate14, Rate15," +
					"Rate16, Rate17, Rate18, Rate19, Desc11, Desc12, Desc13, Desc14, Desc15," +
					"Desc16, Desc17, Desc18, Desc19, Cost11, Cost12, Cost13, Cost14, Cost15," +
					"Cost16, Cost17, Cost18, Cost19, Mile1, Tran1, Rate21, Rate22, Rate23," +
					"Rate24, Rate25, Rate26, Rate27, Rate28, Rate29, Desc21, Desc22, Desc23," +
					"Desc24, Desc25, Desc26, Desc27, Desc28, Desc29, Cost21, Cost22, Cost23," +
					"Cost24, Cost25, Cost26, Cost27, Cost28, Cost29, Mile2, Tran2," +
					"Qualification,QualificationDesc, DateOfBirth, MaritalStatusID, SpouseName, Categories, CategoriesDesc," +
					"OutOfOffice, OutOfOfficeUntil, AlternativeStaffID, OutOfOfficeMessage, AccUnits1, AccUnits2, AccUnits3, AccUnits4, AccUnits5, AccUnits6, AccUnits7, UseWIPSetup, CostCentreID, " +
					" AutoSendReceive, SaveEMailasPrivate, Frequency, SendMailUsingInternet, RepForUsingOutlook, ShowNewPhoneAlart, ShowNewMailAlart, MailTransfer, " +
					" SMSSubscriberID, SMSSubscriberPwd, SMSCallBackNumber, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn, " +
					"AccessType, LogMachine, TSAlert, TSFreq, TSTolerance, TSMonitoringStartDate,Sysadm,ShowTenClients,CallTypeID)" +
					" VALUES " +
					"(@Code, @Name, @PhotoFile," +
					"@TitleID, @SuffixID, @TitleDesc, @FirstName, @MiddleName, @LastName, @Suffix, @Gender, @FormalSalutation, @InformalSalutation, @AddrID1, @AddrID2, @Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @Email1, @Email2, @Web, @Other1, @Other2," +
					"@OfficeID, @DeptID, " +
					"@StaffType, @PartnerID, @ManagerID, @GradeID," +
					"@Title, @MailUserName, @MailUserPassword, @POPServer, @POPPort, @SMTPServer, @SMTPPort, @AttachmentStore, @KeepMail, @AccessGrpID, @Password, @SendMail, @ServerMailCheck ," +
					"@PhoneIPAddress, @PhonePrefix, @StatusID, @TakeOnDate, @LeavingDate," +
					"@DefWIPID, @DefNonChWIPID, @AccUnits, @BudgetOn, @BudgetCh, @BudgetNonCh, @UseGradeRate," +
					"@RateDate, @Rate11, @Rate12, @Rate13, @Rate14, @Rate15," +
					"@Rate16, @Rate17, @Rate18, @Rate19, @Desc11, @Desc12, @Desc13, @Desc14, @Desc15," +
					"@Desc16, @Desc17, @Desc18, @Desc19, @Cost11, @Cost12, @Cost13, @Cost14, @Cost15," +
					"@Cost16, @Cost17, @Cost18, @Cost19, @Mile1, @Tran1, @Rate21, @Rate22, @Rate23," +
					"@Rate24, @Rate25, @Rate26, @Rate27, @Rate28, @Rate29, @Desc21, @Desc22, @Desc23," +
					"@Desc24, @Desc25, @Desc26, @Desc27, @Desc28, @Desc29, @Cost21, @Cost22, @Cost23," +
					"@Cost24, @Cost25, @Cost26, @Cost27, @Cost28, @Cost29, @Mile2, @Tran2," +
					"@Qualification, @QualificationDesc, @DateOfBirth, @MaritalStatusID, @SpouseName, @Categories, @CategoriesDesc,@OutOfOffice, @OutOfOfficeUntil," +
					"@AlternativeStaffID, @OutOfOfficeMessage, @AccUnits1, @AccUnits2, @AccUnits3, @AccUnits4, @AccUnits5, @AccUnits6, @AccUnits7, @UseWIPSetup, @CostCentreID," +
					"@AutoSendReceive, @SaveEMailasPrivate, @Frequency, @SendMailUsingInternet, @RepForUsingOutlook, @ShowNewPhoneAlart, @ShowNewMailAlart, @MailTransfer," +
					"@SMSSubscriberID, @SMSSubscriberPwd, @SMSCallBackNumber, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn," +
					"@AccessType, @LogMachine, @TSAlert, @TSFreq, @TSTolerance, @TSMonitoringStartDate,@Sysadm,@ShowTenClients,@CallTypeID)";
				// The same code is passed to GetID after the commit to find the new row's ID.
				AddCharParameter(objCommand, "@Code", strCode);
				AddCharParameter(objCommand, "@Name", strName);
				// Photo file path is sent as NText, like the other long text fields.
				AddNTextParameter(objCommand, "@PhotoFile", strPhotoFile);
				AddIntParameter(objCommand, "@TitleID", TitleID);
				AddIntParameter(objCommand, "@SuffixID", SuffixID);
				// Fills the NameTitle column, not the Title column.
				AddCharParameter(objCommand, "@TitleDesc", TitleDesc);
				AddCharParameter(objCommand, "@FirstName", FirstName);
				AddCharParameter(objCommand, "@MiddleName", MiddleName);
				AddCharParameter(objCommand, "@LastName", LastName);
				AddCharParameter(objCommand, "@Suffix", Suffix);
				AddCharParameter(objCommand, "@Gender", Gender);
				AddCharParameter(objCommand, "@FormalSalutation", FormalSalutation);
				AddCharParameter(objCommand, "@InformalSalutation", InformalSalutation);
				// The two address IDs refer to address rows already stored elsewhere.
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
				AddIntParameter(objCommand, "@AccessGrpID", intAccessGrpID);
				AddCharParameter(objCommand, "@Password", strPassword);
				AddCharParameter(objCommand, "@SendMail", strSendMail);
				AddCharParameter(objCommand, "@ServerMailCheck", strServerMailCheck);
				AddCharParameter(objCommand, "@PhoneIPAddress", strPhoneIPAddress);
				AddIntParameter(objCommand, "@PhonePrefix", intPhonePrefix);
				AddIntParameter(objCommand, "@StatusID", intStatusID);
				// Take-on and leaving dates both go through AddDateParameter, like every other
				// date column here.
				AddDateParameter(objCommand, "@TakeOnDate", dtTakeOnDate);
				AddDateParameter(objCommand, "@LeavingDate", dtLeavingDate);
				AddIntParameter(objCommand, "@DefWIPID", intDefWIPID);
				AddIntParameter(objCommand, "@DefNonChWIPID", intDefNonChWIPID);
				AddDblParameter(objCommand, "@AccUnits", dblAccUnits);
				AddCharParameter(objCommand, "@BudgetOn", strBudgetOn);
				AddDblParameter(objCommand, "@BudgetCh", dblBudgetCh);
				AddDblParameter(objCommand, "@BudgetNonCh", dblBudgetNonCh);
				AddCharParameter(objCommand, "@UseGradeRate", strUseGradeRate);
				// Added here although AccessType and LogMachine sit near the end of the column
				// list; binding is by name, not order.
				AddCharParameter(objCommand, "@AccessType", strAccessType);
				AddCharParameter(objCommand, "@LogMachine", strLogMachine);
				// These three are created with a VarChar type and no value, and are filled in just
				// below.
				objCommand.Parameters.Add(new SqlParameter("@TSAlert",SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@TSFreq",SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@TSTolerance",SqlDbType.VarChar));
				AddDateParameter(objCommand, "@TSMonitoringStartDate", dtTSMonitoringStartDate);
				// The boolean is stored as the text "Yes" or "No".
				if (boolTSAlert)
					objCommand.Parameters["@TSAlert"].Value = "Yes";
				else
					objCommand.Parameters["@TSAlert"].Value = "No";
				objCommand.Parameters["@TSFreq"].Value = strTSFreq;
				objCommand.Parameters["@TSTolerance"].Value = strTSTolerance;
				// Only the exact string "Yes" selects grade rates. Any other value, including
				// "yes" or empty, stores the staff member's own rates.
				if (strUseGradeRate == "Yes")
				{
					// With grade rates, RateDate takes dtNull instead of dtRateDate.
					AddDateParameter(objCommand, "@RateDate", dtNull);
					// Every personal rate, description, cost, mileage and transport value is
					// blanked. So a staff member with dblRate11 of 150 who uses grade rates is
					// stored with Rate11 as 0.
					AddDblParameter(objCommand, "@Rate11", 0.0);
					AddDblParameter(objCommand, "@Rate12", 0.0);
					AddDblParameter(objCommand, "@Rate13", 0.0);
					AddDblParameter(objCommand, "@Rate14", 0.0);
					AddDblParameter(objCommand, "@Rate15", 0.0);
					AddDblParameter(objCommand, "@Rate16", 0.0);
					AddDblParameter(objCommand, "@Rate17", 0.0);
					AddDblParameter(objCommand, "@Rate18", 0.0);
					AddDblParameter(objCommand, "@Rate19", 0.0);
					AddCharParameter(objCommand, "@Desc11", "");
					AddCharParameter(objCommand, "@Desc12", "");
					AddCharParameter(objCommand, "@Desc13", "");
					AddCharParameter(objCommand, "@Desc14", "");
					AddCharParameter(objCommand, "@Desc15", "");
					AddCharParameter(objCommand, "@Desc16", "");
					AddCharParameter(objCommand, "@Desc17", "");
					AddCharParameter(objCommand, "@Desc18", "");
					AddCharParameter(objCommand, "@Desc19", "");
					AddDblParameter(objCommand, "@Cost11", 0.0);
					AddDblParameter(objCommand, "@Cost12", 0.0);
					AddDblParameter(objCommand, "@Cost13", 0.0);
					AddDblParameter(objCommand, "@Cost14", 0.0);
					AddDblParameter(objCommand, "@Cost15", 0.0);
					AddDblParameter(objCommand, "@Cost16", 0.0);
					AddDblParameter(objCommand, "@Cost17", 0.0);
					AddDblParameter(objCommand, "@Cost18", 0.0);
					AddDblParameter(objCommand, "@Cost19", 0.0);
					AddDblParameter(objCommand, "@Mile1", 0.0);
					AddDblParameter(objCommand, "@Tran1", 0.0);
					// The second rate set (21 to 29, Mile2, Tran2) is blanked in the same way as
					// the first.
					AddDblParameter(objCommand, "@Rate21", 0.0);
					AddDblParameter(objCommand, "@Rate22", 0.0);
					AddDblParameter(objCommand, "@Rate23", 0.0);
					AddDblParameter(objCommand, "@Rate24", 0.0);
					AddDblParameter(objCommand, "@Rate25", 0.0);
					AddDblParameter(objCommand, "@Rate26", 0.0);
					AddDblParameter(objCommand, "@Rate27", 0.0);
					AddDblParameter(objCommand, "@Rate28", 0.0);
					AddDblParameter(objCommand, "@Rate29", 0.0);
					AddCharParameter(objCommand, "@Desc21", "");
					AddCharParameter(objCommand, "@Desc22", "");
					AddCharParameter(objCommand, "@Desc23", "");
					AddCharParameter(objCommand, "@Desc24", "");
					AddCharParameter(objCommand, "@Desc25", "");
					AddCharParameter(objCommand, "@Desc26", "");
					AddCharParameter(objCommand, "@Desc27", "");
					AddCharParameter(objCommand, "@Desc28", "");
					AddCharParameter(objCommand, "@Desc29", "");
					AddDblParameter(objCommand, "@Cost21", 0.0);
					AddDblParameter(objCommand, "@Cost22", 0.0);
					AddDblParameter(objCommand, "@Cost23", 0.0);
					AddDblParameter(objCommand, "@Cost24", 0.0);
					AddDblParameter(objCommand, "@Cost25", 0.0);
					AddDblParameter(objCommand, "@Cost26", 0.0);
					AddDblParameter(objCommand, "@Cost27", 0.0);
					AddDblParameter(objCommand, "@Cost28", 0.0);
					AddDblParameter(objCommand, "@Cost29", 0.0);
					AddDblParameter(objCommand, "@Mile2", 0.0);
					AddDblParameter(objCommand, "@Tran2", 0.0);
				}
				else
				{
					// The staff member's own rate date and both rate sets are written as held in
					// the fields.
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
					// The second set mirrors the first: nine rates, nine descriptions, nine costs,
					// then mileage and transport.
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
				// Qualifications, categories and the out-of-office message are sent as NText for
				// longer text.
				AddNTextParameter(objCommand, "@Qualification", strQualification);
				AddNTextParameter(objCommand, "@QualificationDesc", strQualificationDesc);
				// Birth date goes through the same date helper as the other date columns.
				AddDateParameter(objCommand, "@DateOfBirth", dtDateOfBirth);
				AddIntParameter(objCommand, "@MaritalStatusID", intMaritalStatusID);
				AddCharParameter(objCommand, "@SpouseName", strSpouseName);
				AddNTextParameter(objCommand, "@Categories", strCategories);
				AddNTextParameter(objCommand, "@CategoriesDesc", strCategoriesDesc);
				AddCharParameter(objCommand, "@OutOfOffice", strOutOfOffice);
				// OutOfOfficeUntil is written alongside the OutOfOffice flag, independently of
				// that flag's value.
				AddDateParameter(objCommand, "@OutOfOfficeUntil", dtOutOfOfficeUntil);
				AddIntParameter(objCommand, "@AlternativeStaffID", intAlternativeStaffID);
				AddNTextParameter(objCommand, "@OutOfOfficeMessage", strOutOfOfficeMessage);
				// Seven further unit values, AccUnits1 to AccUnits7, are stored next to AccUnits.
				AddDblParameter(objCommand, "@AccUnits1", dblAccUnits1);
				AddDblParameter(objCommand, "@AccUnits2", dblAccUnits2);
				AddDblParameter(objCommand, "@AccUnits3", dblAccUnits3);
				AddDblParameter(objCommand, "@AccUnits4", dblAccUnits4);
				AddDblParameter(objCommand, "@AccUnits5", dblAccUnits5);
				AddDblParameter(objCommand, "@AccUnits6", dblAccUnits6);
				AddDblParameter(objCommand, "@AccUnits7", dblAccUnits7);
				AddCharParameter(objCommand, "@UseWIPSetup", strUseWIPSetup);
				AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
				// The flag is converted to "Yes" or "No", as are SaveEMailasPrivate and
				// ShowNewPhoneAlart below.
				if (boolAutoSendReceive)
					AddCharParameter(objCommand, "@AutoSendReceive", "Yes");
				else
					AddCharParameter(objCommand, "@AutoSendReceive", "No");
				if (boolSaveEMailasPrivate)
					AddCharParameter(objCommand, "@SaveEMailasPrivate", "Yes");
				else
					AddCharParameter(objCommand, "@SaveEMailasPrivate", "No");
				AddIntParameter(objCommand, "@Frequency", intFrequency);
				AddCharParameter(objCommand, "@SendMailUsingInternet", strSendMailUsingInternet);
				AddCharParameter(objCommand, "@RepForUsingOutlook", strRepForUsingOutlook);
				if (boolShowNewPhoneAlart)
					AddCharParameter(objCommand, "@ShowNewPhoneAlart", "Yes");
				else
					AddCharParameter(objCommand, "@ShowNewPhoneAlart", "No");
				// Unlike the phone alert, the mail alert flag is already held as a string and is
				// passed as is.
				AddCharParameter(objCommand, "@ShowNewMailAlart", strShowNewMailAlart);
				AddCharParameter(objCommand, "@MailTransfer", strMailTransfer);
				// SMS subscriber ID, password and callback number are stored as plain parameters
				// from their fields.
				AddCharParameter(objCommand, "@SMSSubscriberID", strSMSSubscriberID);
				AddCharParameter(objCommand, "@SMSSubscriberPwd", strSMSSubscriberPwd);
				AddCharParameter(objCommand, "@SMSCallBackNumber", strSMSCallBackNumber);
				// The last-changed values are added before the created values; both pairs bind by
				// name.
				AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
				AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
				AddIntParameter(objCommand, "@CreatedBy", intCreatedBy);
				AddDateParameter(objCommand, "@CreatedOn", dtCreatedOn);
				AddCharParameter(objCommand, "@Sysadm", Sysadm);
				// The ShowLastTenClients property fills the ShowTenClients column.
				AddCharParameter(objCommand, "@ShowTenClients", ShowLastTenClients);
				AddIntParameter(objCommand, "@CallTypeID", CallTypeID);
				// Inserts exactly one row. A constraint or type error throws here and goes to the
				// catch block.
				objCommand.ExecuteNonQuery();
				// Clears the parameters before the command is disposed.
				objCommand.Parameters.Clear();
				// Commits before GetID runs, so the lookup happens after the insert is final.
				objTransaction.Commit();
				objCommand.Dispose();
				// The connection is left open after a successful insert.
				return (GetID(strCode));
			}
			catch(Exception exc)
			{
				// ToString keeps the exception type, message and stack trace.
				strErrMsg = exc.ToString();
				// Marks the error as a system error.
				strErrType = "System";
				// Connection is null once the transaction has been committed or rolled back, so no
				// rollback is tried then. A failure after Commit, such as in GetID, leaves the row
				// saved while 0 is returned.
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				// Disposes the command only if it was created before the failure.
				if (objCommand != null)
					objCommand.Dispose();
				// 0 is the failure signal; the details are in strErrMsg.
				return (0);
			}
		}
	}
}
