/*
 * Saves a staff member's in-memory fields back to the Staff table row matched by intID, and reads
 * a version string from the DBVersion table. UpdateData rewrites every listed column in one
 * UPDATE, while UpdateScannDocumentData changes only the scanned-document alert flag. Both update
 * methods share one pattern: reset the connection, start a transaction, bind a value to each
 * @-placeholder, execute, then commit. On any exception they store the text in strErrMsg, set
 * strErrType to "System", roll back, and return false instead of throwing. All three methods share
 * the objConnection, objCommand, objTransaction, objReader and strSQL fields, so calls on one
 * instance must not overlap.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;

namespace VelroZo
{
	public partial class Staff
	{
		/// <summary>
		/// Writes the full staff record for intID in a single transaction and returns true once the
		/// commit succeeds. Most fields are bound as they stand. Boolean fields become the strings
		/// "Yes" or "No". The rate table is blanked when strUseGradeRate is "Yes". On failure the
		/// reason is left in strErrMsg for the caller.
		/// </summary>
		public bool UpdateData()
		{
			// Every step up to the commit sits inside this try, so a failed open, a bad parameter
			// or a rejected UPDATE all end in the catch block with a false result.
			try
			{
				// Closing an open connection first means Open below never meets an already-open
				// connection, so each call starts from a known state whatever an earlier call on
				// this instance left behind.
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();
				// The transaction is stored in a field rather than a local so the catch block can
				// reach it for rollback.
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				// A SqlCommand on a connection with a pending transaction must be enlisted in it,
				// or ExecuteNonQuery throws. That is why Transaction is set before the command
				// runs.
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
                // One UPDATE sets every column listed, keyed on ID. Each column comes from its own
                // @-placeholder, and every placeholder named here has to be bound below or SQL
                // Server rejects the statement. Note that NameTitle takes @TitleDesc and Title
                // takes @Title, and ShowTenClients is fed from the ShowLastTenClients property.
                objCommand.CommandText = "UPDATE Staff Set Code = @Code,UserEMail=@UserEMail, AddrID1 = @AddrID1, AddrID2 = @AddrID2, Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2, Name = @Name, PhotoFile = @PhotoFile,TitleID = @TitleID, SuffixID = @SuffixID, NameTitle = @TitleDesc, FirstName = @FirstName, MiddleName = @MiddleName, LastName = @LastName, Suffix = @Suffix, Gender = @Gender, FormalSalutation = @FormalSalutation, InformalSalutation = @InformalSalutation, OfficeID = @OfficeID, DeptID = @DeptID, StaffType = @StaffType,PartnerID = @PartnerID, ManagerID = @ManagerID, GradeID = @GradeID, Title = @Title,MailUserName = @MailUserName, MailUserPassword = @MailUserPassword,POPServer = @POPServer, POPPort = @POPPort, SMTPServer = @SMTPServer,SMTPPort = @SMTPPort, AttachmentStore = @AttachmentStore, KeepMail = @KeepMail, EncrptPass = @EncrptPass,PassSalt=@PassSalt,SendMail = @SendMail, ServerMailCheck = @ServerMailCheck, PhoneIPAddress = @PhoneIPAddress, PhonePrefix = @PhonePrefix, StatusID = @StatusID, TakeOnDate = @TakeOnDate, LeavingDate = @LeavingDate,DefWIPID = @DefWIPID, DefNonChWIPID = @DefNonChWIPID, AccUnits = @AccUnits, BudgetOn = @BudgetOn,BudgetCh = @BudgetCh, BudgetNonCh = @BudgetNonCh, UseGradeRate = @UseGradeRate,RateDate = @RateDate, Rate11 = @Rate11, Rate12 = @Rate12, Rate13 = @Rate13,Rate14 = @Rate14, Rate15 = @Rate15, Rate16 = @Rate16, Rate17 = @Rate17,Rate18 = @Rate18, Rate19 = @Rate19, Desc11 = @Desc11, Desc12 = @Desc12,Desc13 = @Desc13, Desc14 = @Desc14, Desc15 = @Desc15, Desc16 = @Desc16,Desc17 = @Desc17, Desc18 = @Desc18, Desc19 = @Desc19, Cost11 = @Cost11,Cost12 = @Cost12, Cost13 = @Cost13, Cost14 = @Cost14, Cost15 = @Cost15,Cost16 = @Cost16, Cost17 = @Cost17, Cost18 = @Cost18, Cost19 = @Cost19,Mile1 = @Mile1, Tran1 = @Tran1, Rate21 = @Rate21, Rate22 = @Rate22,Rate23 = @Rate23, Rate24 = @Rate24, Rate25 = @Rate25, Rate26 = @Rate26,Rate27 = @Rate27, Rate28 = @Rate28, Rate29 = @Rate29, Desc21 = @Desc21,Desc22 = @Desc22, Desc23 = @Desc23, Desc24 = @Desc24, Desc25 = @Desc25,Desc26 = @Desc26, Desc27 = @Desc27, Desc28 = @Desc28, Desc29 = @Desc29,Cost21 = @Cost21, Cost22 = @Cost22, Cost23 = @Cost23, Cost24 = @Cost24,Cost25 = @Cost25, Cost26 = @Cost26, Cost27 = @Cost27, Cost28 = @Cost28,Cost29 = @Cost29, Mile2 = @Mile2, Tran2 = @Tran2,Qualification = @Qualification,QualificationDesc = @QualificationDesc, DateOfBirth = @DateOfBirth,MaritalStatusID = @MaritalStatusID, SpouseName = @SpouseName,Categories = @Categories, CategoriesDesc = @CategoriesDesc, OutOfOffice = @OutOfOffice, OutOfOfficeUntil = @OutOfOfficeUntil, AlternativeStaffID = @AlternativeStaffID,OutOfOfficeSubject=@OutOfOfficeSubject,OutOfOfficeMessage = @OutOfOfficeMessage, AccessGrpID = @AccessGrpID, AccessType = @AccessType, LogMachine = @LogMachine, AccUnits1 = @AccUnits1, AccUnits2 = @AccUnits2, AccUnits3 = @AccUnits3, AccUnits4 = @AccUnits4, AccUnits5 = @AccUnits5, AccUnits6 = @AccUnits6, AccUnits7 = @AccUnits7, UseWIPSetup = @UseWIPSetup, CostCentreID = @CostCentreID, AutoSendReceive = @AutoSendReceive, SaveEMailasPrivate = @SaveEMailasPrivate, Frequency = @Frequency, SendMailUsingInternet = @SendMailUsingInternet,SpellOption=@SpellOption,CommTypeMandatory=@CommTypeMandatory,CommStatusMandatory=@CommStatusMandatory,CommFolderIDMandatory=@CommFolderIDMandatory,CommClientMandatory=@CommClientMandatory,CommSubContactMandatory=@CommSubContactMandatory,CommJobMandatory=@CommJobMandatory,AutoUpdateContactEMail=@AutoUpdateContactEMail,SendReceipt=@SendReceipt, RepForUsingOutlook = @RepForUsingOutlook, ShowNewPhoneAlart = @ShowNewPhoneAlart,ShowNewBooksInAlart=@ShowNewBooksInAlart,ShowNewFaxAlert=@ShowNewFaxAlert, ShowNewDocumentAlert=@ShowNewDocumentAlert,ShowNewMemoAlert=@ShowNewMemoAlert,ShowNewScannDocAlert=@ShowNewScannDocAlert, ShowNewMailAlart = @ShowNewMailAlart, MailTransfer = @MailTransfer, SMSSubscriberID = @SMSSubscriberID, SMSSubscriberPwd = @SMSSubscriberPwd, SMSCallBackNumber = @SMSCallBackNumber, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn, TSAlert = @TSAlert,TSMPassedunits=@TSMPassedunits,StartFinishTime=@StartFinishTime,ApprovalLevel=@ApprovalLevel,ApproveOtherBills=@ApproveOtherBills, TSFreq = @TSFreq, TSTolerance = @TSTolerance, TSMonitoringStartDate = @TSMonitoringStartDate, Sysadm=@Sysadm, ShowTenClients=@ShowTenClients, SetEMailasPrivate = @SetEMailasPrivate, CallTypeID=@CallTypeID, HolidayEntitlement=@HolidayEntitlement, StudyLeaveEntitlement=@StudyLeaveEntitlement, ExamLeaveEntitlement=@ExamLeaveEntitlement, UDLeave1Entitlement = @UDLeave1Entitlement, UDLeave2Entitlement = @UDLeave2Entitlement, UDLeave3Entitlement = @UDLeave3Entitlement, UDLeave4Entitlement = @UDLeave4Entitlement, UDLeave5Entitlement = @UDLeave5Entitlement, PHolidayEntitlement = @PHolidayEntitlement, TOILCarriedFwd = @TOILCarriedFwd, DefClientFolderID = @DefClientFolderID, DefSupplierFolderID = @DefSupplierFolderID,SkypeId=@SkypeId,DefJobCode=@DefJobCode,QuotesAlert=@QuotesAlert,ChangeAMLDtls=@ChangeAMLDtls,ChangeEngagementLetterDtls=@ChangeEngagementLetterDtls,ChangeQuoteLetterDtls=@ChangeQuoteLetterDtls,SIP9Category=@SIP9Category,FooterText=@FooterText,FooterTextHTML=@FooterTextHTML,UseIndividualFooter=@UseIndividualFooter,InboxDir=@InboxDir,EmailRecipientDeliveryReceipt=@EmailRecipientDeliveryReceipt,ReadReceipt=@ReadReceipt Where ID = @ID ";
				// The binding order does not have to follow the column order in the SQL text,
				// because SqlClient matches parameters by name rather than position.
				AddCharParameter(objCommand, "@SIP9Category",strSIP9Category);
					
				AddCharParameter(objCommand, "DefJobCode",strDefJobCode);
				AddCharParameter(objCommand, "@SkypeId",strSkypeId);
				// @ID selects the row in the WHERE clause; every other parameter only supplies a
				// new column value.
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

                AddCharParameter(objCommand, "@UserEMail", strUserEMail);
                // The photo path is bound through the NText helper, unlike the char fields around
                // it, as are the qualification, category and out-of-office message fields further
                // down.
                AddNTextParameter(objCommand, "@PhotoFile", strPhotoFile);
				AddIntParameter(objCommand, "@TitleID", TitleID);
                AddIntParameter(objCommand, "@SuffixID", SuffixID);
                // This is the value written to the NameTitle column. TitleID above and strTitle at
                // @Title are separate values.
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
				// The stored password value and its salt are passed through unchanged as two
				// strings; no hashing or encoding happens here.
				AddCharParameter(objCommand, "@EncrptPass", strEncrptPass);
                AddCharParameter(objCommand, "@PassSalt", strPassSalt);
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
				// These seven parameters are created with type VarChar and no value. Their values
				// are assigned by name in the lines that follow, so each name here must match a
				// later Parameters[...] lookup exactly, or the indexer throws.
				objCommand.Parameters.Add(new SqlParameter("@TSAlert", SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@TSMPassedunits",SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@StartFinishTime",SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@ApprovalLevel",SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@ApproveOtherBills",SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@TSFreq", SqlDbType.VarChar));
				objCommand.Parameters.Add(new SqlParameter("@TSTolerance", SqlDbType.VarChar));
				// Only the date is bound through the helper; the VarChar parameters above are
				// still waiting for their values.
				AddDateParameter(objCommand, "@TSMonitoringStartDate", dtTSMonitoringStartDate);
				// The boolean flag is stored as text. For example, boolTSAlert true writes "Yes"
				// and false writes "No", matching the Yes/No convention used for other flag
				// columns.
				if (boolTSAlert) 
					objCommand.Parameters["@TSAlert"].Value = "Yes";
				else 
					objCommand.Parameters["@TSAlert"].Value = "No";
				if (boolTSMPassedunits)
					objCommand.Parameters["@TSMPassedunits"].Value = "Yes";
				else 
					objCommand.Parameters["@TSMPassedunits"].Value = "No";
				// The remaining timesheet settings are already strings and are copied onto the
				// pre-created parameters without conversion.
				objCommand.Parameters["@StartFinishTime"].Value = strStartFinishTime;
				objCommand.Parameters["@ApprovalLevel"].Value = strApprovalLevel;
				objCommand.Parameters["@ApproveOtherBills"].Value = strApproveOtherBills;
				objCommand.Parameters["@TSFreq"].Value = strTSFreq;
				objCommand.Parameters["@TSTolerance"].Value = strTSTolerance;

				// The comparison is case-sensitive and exact. Only "Yes" selects the grade-rate
				// branch; "yes", "YES" or null fall through to the else branch and save the staff
				// member's own rates.
				if (strUseGradeRate == "Yes") 
				{
					// With grade rates in use, the individual rate table is overwritten rather
					// than kept. RateDate gets dtNull, every Rate, Cost, Mile and Tran value
					// becomes 0, and every Desc becomes "". For example, dblRate11 = 50 is still
					// saved as 0 here. Both branches bind the same set of names, so the UPDATE is
					// satisfied either way.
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
					// Without grade rates, the staff member's own first rate set (Rate11 to
					// Rate19, Desc11 to Desc19, Cost11 to Cost19, Mile1, Tran1) and second set
					// (the 2x names, Mile2, Tran2) are written from the instance fields.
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
				// The qualification and category texts, both code and description, go through the
				// NText helper.
				AddNTextParameter(objCommand, "@Qualification", strQualification);
				AddNTextParameter(objCommand, "@QualificationDesc", strQualificationDesc);
				AddDateParameter(objCommand, "@DateOfBirth", dtDateOfBirth);
				AddIntParameter(objCommand, "@MaritalStatusID", intMaritalStatusID);
				AddCharParameter(objCommand, "@SpouseName", strSpouseName);
				AddNTextParameter(objCommand, "@Categories", strCategories);
				AddNTextParameter(objCommand, "@CategoriesDesc", strCategoriesDesc);
				AddCharParameter(objCommand, "@OutOfOffice", strOutOfOffice);
				// The out-of-office date, the alternative staff ID, the subject and the message
				// are saved together with the OutOfOffice flag string above.
				AddDateParameter(objCommand, "@OutOfOfficeUntil", dtOutOfOfficeUntil);
				AddIntParameter(objCommand, "@AlternativeStaffID", intAlternativeStaffID);
				AddCharParameter(objCommand, "@OutOfOfficeSubject", strOutOfOfficeSubject);
				AddNTextParameter(objCommand, "@OutOfOfficeMessage", strOutOfOfficeMessage);
				// Seven separate unit values are bound here, in addition to the single @AccUnits
				// bound earlier.
				AddDblParameter(objCommand, "@AccUnits1", dblAccUnits1);
				AddDblParameter(objCommand, "@AccUnits2", dblAccUnits2);
				AddDblParameter(objCommand, "@AccUnits3", dblAccUnits3);
				AddDblParameter(objCommand, "@AccUnits4", dblAccUnits4);
				AddDblParameter(objCommand, "@AccUnits5", dblAccUnits5);
				AddDblParameter(objCommand, "@AccUnits6", dblAccUnits6);
				AddDblParameter(objCommand, "@AccUnits7", dblAccUnits7);
				AddCharParameter(objCommand, "@UseWIPSetup", strUseWIPSetup);
				AddIntParameter(objCommand, "@CostCentreID", intCostCentreID);
				// These mail flags are held as booleans in the object and written as "Yes"/"No"
				// strings; a false flag writes "No", never an empty value.
				if (boolAutoSendReceive) 
					AddCharParameter(objCommand, "@AutoSendReceive", "Yes");
				else 
					AddCharParameter(objCommand, "@AutoSendReceive", "No");
				if (boolSaveEMailasPrivate) 
					AddCharParameter(objCommand, "@SaveEMailasPrivate", "Yes");
				else 
					AddCharParameter(objCommand, "@SaveEMailasPrivate", "No");
                if (boolSetEMailasPrivate) 
					AddCharParameter(objCommand, "@SetEMailasPrivate", "Yes");
				else 
					AddCharParameter(objCommand, "@SetEMailasPrivate", "No");
				AddIntParameter(objCommand, "@Frequency", intFrequency);
				// The mail and communication options that follow are already strings and are
				// stored exactly as held, with no Yes/No mapping.
				AddCharParameter(objCommand, "@SendMailUsingInternet", strSendMailUsingInternet);
                AddCharParameter(objCommand, "@SpellOption", strSpellOption);
                AddCharParameter(objCommand, "@CommTypeMandatory", strCommTypeMandatory);
                AddCharParameter(objCommand, "@CommStatusMandatory", strCommStatusMandatory);
                AddCharParameter(objCommand, "@CommFolderIDMandatory", strCommFolderIDMandatory);
                AddCharParameter(objCommand, "@CommClientMandatory", strCommClientMandatory);
                AddCharParameter(objCommand, "@CommSubContactMandatory", strCommSubContactMandatory);
                AddCharParameter(objCommand, "@CommJobMandatory", strCommJobMandatory);
                AddCharParameter(objCommand, "@AutoUpdateContactEMail", strAutoUpdateContactEMail);
                AddCharParameter(objCommand, "@SendReceipt", strSendReceipt);
                AddCharParameter(objCommand, "@RepForUsingOutlook", strRepForUsingOutlook);
				// Each alert flag below is converted from its boolean field into "Yes" or "No".
				// Note that the fax, document, memo and scanned-document alerts read fields
				// spelled "Alart" but feed columns spelled "Alert".
				if (boolShowNewPhoneAlart) 
					AddCharParameter(objCommand, "@ShowNewPhoneAlart", "Yes");
				else 
					AddCharParameter(objCommand, "@ShowNewPhoneAlart", "No");
				if (boolShowNewBooksInAlart) 
					AddCharParameter(objCommand, "@ShowNewBooksInAlart", "Yes");
				else 
					AddCharParameter(objCommand, "@ShowNewBooksInAlart", "No");    
				if (boolShowNewFaxAlart) 
					AddCharParameter(objCommand, "@ShowNewFaxAlert", "Yes");
				else 
					AddCharParameter(objCommand, "@ShowNewFaxAlert", "No");    
				if (boolShowNewDocumentAlart) 
					AddCharParameter(objCommand, "@ShowNewDocumentAlert", "Yes");
				else 
					AddCharParameter(objCommand, "@ShowNewDocumentAlert", "No");    
                if (boolShowNewMemoAlart) 
                    AddCharParameter(objCommand, "@ShowNewMemoAlert", "Yes");
                else 
                    AddCharParameter(objCommand, "@ShowNewMemoAlert", "No");    

                // UpdateScannDocumentData writes the same mapping for this flag on its own, so
                // both methods store the same text for the same boolean.
                if (boolShowNewScannDocAlart) 
                    AddCharParameter(objCommand, "@ShowNewScannDocAlert", "Yes");
                else 
                    AddCharParameter(objCommand, "@ShowNewScannDocAlert", "No");    

				// Unlike the alert flags above, the new-mail alert is held as a string and is
				// written without conversion.
				AddCharParameter(objCommand, "@ShowNewMailAlart", strShowNewMailAlart);
				AddCharParameter(objCommand, "@MailTransfer", strMailTransfer);
				AddCharParameter(objCommand, "@SMSSubscriberID", strSMSSubscriberID);
				AddCharParameter(objCommand, "@SMSSubscriberPwd", strSMSSubscriberPwd);
				AddCharParameter(objCommand, "@SMSCallBackNumber", strSMSCallBackNumber);
				// The last-changed user and time are taken from the fields as set by the caller;
				// nothing here stamps the current time.
				AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
				AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
				// From here on, values come from properties and fields rather than
				// str/int/dbl-prefixed fields, and are bound the same way.
				AddCharParameter(objCommand, "@Sysadm", Sysadm);
				AddCharParameter(objCommand, "@ShowTenClients", ShowLastTenClients);
				AddIntParameter(objCommand, "@CallTypeID", CallTypeID);
				// The leave entitlements, including the five UDLeave values and TOIL carried
				// forward, are bound as doubles, so fractional days such as 12.5 are kept.
				AddDblParameter(objCommand, "@HolidayEntitlement", HolidayEntitlement);
				AddDblParameter(objCommand, "@StudyLeaveEntitlement", StudyLeaveEntitlement);
				AddDblParameter(objCommand, "@ExamLeaveEntitlement", ExamLeaveEntitlement);
				AddDblParameter(objCommand, "@UDLeave1Entitlement", UDLeave1Entitlement);
				AddDblParameter(objCommand, "@UDLeave2Entitlement", UDLeave2Entitlement);
				AddDblParameter(objCommand, "@UDLeave3Entitlement", UDLeave3Entitlement);
				AddDblParameter(objCommand, "@UDLeave4Entitlement", UDLeave4Entitlement);
				AddDblParameter(objCommand, "@UDLeave5Entitlement", UDLeave5Entitlement);
				AddDblParameter(objCommand, "@PHolidayEntitlement", PHolidayEntitlement);
				AddDblParameter(objCommand, "@TOILCarriedFwd", TOILCarriedFwd);
				AddIntParameter(objCommand, "@DefClientFolderID", DefClientFolderID);
				AddIntParameter(objCommand, "@DefSupplierFolderID", DefSupplierFolderID);
				AddCharParameter(objCommand, "@QuotesAlert", QuotesAlert);
				AddCharParameter(objCommand, "@ChangeAMLDtls", ChangeAMLDtls);
				AddCharParameter(objCommand, "@ChangeEngagementLetterDtls", ChangeEngagementLetterDtls);
				AddCharParameter(objCommand, "@ChangeQuoteLetterDtls", ChangeQuoteLetterDtls);
                // The footer text is bound in both plain and HTML form, and the
                // UseIndividualFooter flag string is saved beside them.
                AddCharParameter(objCommand, "@FooterText", strFooterText);
                AddCharParameter(objCommand, "@FooterTextHTML", strFooterTextHTML);
                AddCharParameter(objCommand, "@UseIndividualFooter", strUseIndividualFooter);
                AddCharParameter(objCommand, "@InboxDir", strInboxDir);
                AddCharParameter(objCommand, "@EmailRecipientDeliveryReceipt", strEmailRecipientDeliveryReceipt);
                AddCharParameter(objCommand, "@ReadReceipt", strReadReceipt);
                // The count of affected rows is ignored, so an intID that matches no row still
                // commits and returns true.
                objCommand.ExecuteNonQuery();
				// Clearing the parameters before Commit releases them from this command, so they
				// cannot be carried into a later use of the shared objCommand field.
				objCommand.Parameters.Clear();
				// The commit happens only after the UPDATE succeeds. If any earlier line throws,
				// control skips to the catch block and the row keeps its previous values.
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(Exception exc)
			{
				// The full exception text, stack trace included, is kept for the caller.
				// strErrType marks it as a system error rather than a validation error.
				strErrMsg = exc.ToString();
				strErrType = "System";
				// SqlTransaction.Connection becomes null once a transaction is committed or rolled
				// back. This check therefore skips rollback when the exception came after Commit,
				// or when Open failed and objTransaction still holds an earlier, finished
				// transaction.
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				// The command is disposed on the failure path as well. The connection itself is
				// left as it is; the next update call closes and reopens it.
				if (objCommand != null) objCommand.Dispose();
				return false;
			}

		}

        /// <summary>
        /// Updates only the ShowNewScannDocAlert column for intID, without rewriting the rest of
        /// the record. It uses the same reset, transaction, commit and rollback pattern as
        /// UpdateData and returns false with strErrMsg set on failure.
        /// </summary>
        public bool UpdateScannDocumentData()
        {
            try
            {
                // As in UpdateData, the connection is closed first so that Open always starts from
                // a closed connection.
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // Only two placeholders are needed, @ID and @ShowNewScannDocAlert, and both are
                // bound below before the command runs.
                objCommand.CommandText = "UPDATE Staff Set ShowNewScannDocAlert=@ShowNewScannDocAlert Where ID = @ID ";
                AddIntParameter(objCommand, "@ID", intID);
                // The boolean maps to "Yes" or "No", exactly as in UpdateData, so saving through
                // either method stores the same text.
                if (boolShowNewScannDocAlart)
                    AddCharParameter(objCommand, "@ShowNewScannDocAlert", "Yes");
                else
                    AddCharParameter(objCommand, "@ShowNewScannDocAlert", "No");    
                // As in UpdateData, a missing ID updates no row and is not treated as an error.
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception exc)
            {
                strErrMsg = exc.ToString();
                strErrType = "System";
                // Rollback is skipped when the transaction has already finished (its Connection is
                // null) or was never started, as described in UpdateData.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }

        }

		/// <summary>
		/// Returns the Version value from the first row DBVersion yields. It returns "" when the
		/// table has no rows and "0.00" when the query throws, with strErrMsg and strErrType set.
		/// Unlike the update methods it neither opens nor resets objConnection, so the connection
		/// must already be open when this is called.
		/// </summary>
		public string GetDBVersion()
		{
			string strDBVersion;
			strDBVersion="";
			// The query is stored in the shared strSQL field, replacing whatever text that field
			// held before.
			strSQL = "SELECT Version from DBVersion";
			try
			{
				objCommand = new SqlCommand(strSQL,objConnection);
				// No transaction is attached, so this read is valid only while no transaction is
				// pending on objConnection. If one is, ExecuteReader throws and the method returns
				// "0.00".
				objReader = objCommand.ExecuteReader();

				// Only the first row is read. If DBVersion holds several rows, the rest are
				// ignored, and which row comes first is not fixed because the query has no ORDER
				// BY.
				if(objReader.Read())
				{
					// ToString turns a DBNull column into "", so a null Version gives the same
					// result as an empty table.
					strDBVersion = objReader["Version"].ToString();
				}
				// The reader is closed before returning so the connection is free for the next
				// command on this instance.
				objReader.Close();
				objCommand.Dispose();
				return strDBVersion;
			}
			catch(Exception exc)
			{
				strErrMsg = exc.ToString();
				strErrType = "System";
				// The failure result is a fixed string rather than null. Callers can only tell it
				// apart from a real version by checking strErrMsg or strErrType.
				return "0.00";
			}
		}
	}
}
