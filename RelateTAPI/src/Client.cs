/*
 * Saves, adds and deletes one client row, with checks that decide whether a client may be deleted.
 * UpdateData writes every property to the Client row whose ID matches, and InsertData adds a row
 * and reads the new identity back into ID. DeleteData runs the deletability checks first, then
 * removes jobs, recurring jobs, contacts and the client. All methods share the class fields
 * sqlConn, sqlTran, sqlComm, oReader and strSQL, and each one replaces or closes them. Calls must
 * therefore run one at a time, and no method can rely on sqlConn still being open after another
 * has run.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace RelateTAPI
{
	public partial class Client
	{
		/// <summary>
		/// Returns true after the transaction commits. A SqlException is caught: its message goes
		/// to ErrorMsg, the transaction is rolled back when still live, and the method returns
		/// false. Any other exception is not caught and reaches the caller.
		/// </summary>
		public bool UpdateData()
		{
			try
			{
				// SqlConnection.Open throws on a connection that is already open, so an open
				// connection is closed first and every call starts from a fresh Open.
				if (sqlConn.State == ConnectionState.Open) sqlConn.Close();				
				sqlConn.Open();
				// The transaction is kept in the sqlTran field so the catch block can roll it
				// back.
				sqlTran = sqlConn.BeginTransaction();

				sqlComm = new SqlCommand();
				// A command on a connection with a pending local transaction must be given that
				// transaction, or ExecuteNonQuery throws.
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				// Every column except the creation fields is rewritten, so any property left unset
				// overwrites the stored value. Some parameter names differ from their columns:
				// PersonalName takes @Name, ClientSourceID @SourceID, ServicesUsed @Services,
				// DateOfBirth @DOB and SpouseDateOfBirth @SDOB. CreatedBy and CreatedOn are not in
				// the list, so they keep the values written at insert.
				sqlComm.CommandText = "UPDATE Client Set RefID = @RefID, Code = @Code, NameID = @NameID, EntityTypeID = @EntityTypeID, " +
					"ClientType = @ClientType, PersonalName = @Name, TitleID = @TitleID, SuffixID = @SuffixID, Title = @Title, " +
					"FirstName = @FirstName, MiddleName = @MiddleName, LastName = @LastName, Suffix = @Suffix, Gender = @Gender, " +
					"FormalSalutation = @FormalSalutation, InformalSalutation = @InformalSalutation, FileAs = @FileAs, ParentID = @ParentID, " +
					"OtherRef = @OtherRef, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3," +
					"Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, SkypeID=@SkypeID, Email1 = @Email1, Email2 = @Email2, Web = @Web, " +
					"Other1 = @Other1, Other2 = @Other2, Contact1ID = @Contact1ID, Contact1 = @Contact1, " +
					"Contact1AddrID = @Contact1AddrID, Position1 = @Position1, Contact2ID = @Contact2ID, " +
					"Contact2 = @Contact2, Contact2AddrID = @Contact2AddrID, Position2 = @Position2, CampaignID = @CampaignID, " +
					"ClientSourceID = @SourceID " +
					", RefByID = @RefByID, OrgPartnerID  = @OrgPartnerID, TakeOnDate = @TakeOnDate, BusinessTypeID = @BusinessTypeID, " +
					"YearEnd\t= @YearEnd, YearEndDDMM = @YearEndDDMM, ARDate = @ARDate, " + 
					"ARDateDDMM = @ARDateDDMM, NominalID = @NominalID, VATID = @VATID, VATCode = @VATCode, " +
					"VATRate = @VATRate, VATNumber = @VATNumber, CurrencyID = @CurrencyID, CreditTermsID = @CreditTermsID, " +
					"SettlementDays = @SettlementDays, SettlementDisc = @SettlementDisc, WIPDiscID = @WIPDiscID, " +
					"GroupFeesLimit = @GroupFeesLimit, FeesLimit = @FeesLimit,StatementMessage=@StatementMessage, " +
					"FeesBudget = @FeesBudget, FeesBudgetDt = @FeesBudgetDt, FeesProv = @FeesProv, " +
					"FeesProvDt = @FeesProvDt, GroupWIPLimit = @GroupWIPLimit, WIPLimit = @WIPLimit, WIPBudget = @WIPBudget, " +
					"WIPBudgetDt = @WIPBudgetDt, WIPProv = @WIPProv, WIPProvDt = @WIPProvDt, OfficeID = @OfficeID, PartnerID = @PartnerID, " +
					"DeptID = @DeptID, ManagerID\t= @ManagerID, LeadStaffID = @LeadStaffID, " +
					"ServicesUsed = @Services, ServicesUsedDesc = @ServicesDesc,StatusID = @StatusID, Reason\t= @Reason, " +
					"SetByID = @SetByID, DateSet = @DateSet, Password = @Password, SendMail = @SendMail, " +
					"MaritalStatusID = @MaritalStatusID, DateOfBirth = @DOB, SpouseName = @SpouseName," +
					"SpouseDateOfBirth = @SDOB, Categories = @Categories, CategoriesDesc = @CategoriesDesc, " +
					"RegNo_NI_LLPRegNo_UTR=@RegNo_NI_LLPRegNo_UTR, CTRef_UTR=@CTRef_UTR, PayeRef=@PayeRef, " +
					"LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn " +
					"Where ID = @ID";

				// @ID is used only in the WHERE clause. If no row has this ID, zero rows change
				// and the method still returns true.
				AddIntParameter(sqlComm, "@ID",ID);
				AddIntParameter(sqlComm, "@RefID",RefID);
				// Code is trimmed before saving. A null Code throws NullReferenceException here,
				// outside the SqlException handler.
				AddCharParameter(sqlComm, "@Code",Code.Trim());
				AddIntParameter(sqlComm, "@NameID",NameID);
				AddIntParameter(sqlComm, "@EntityTypeID",EntityTypeID);
				AddCharParameter(sqlComm, "@ClientType",ClientType);
				AddCharParameter(sqlComm, "@Name",PersonalName);
				AddIntParameter(sqlComm, "@TitleID",TitleID);
				AddIntParameter(sqlComm, "@SuffixID",SuffixID);
				AddCharParameter(sqlComm, "@Title",Title);
				AddCharParameter(sqlComm, "@FirstName",FirstName);
				AddCharParameter(sqlComm, "@MiddleName",MiddleName);
				AddCharParameter(sqlComm, "@LastName",LastName);
				AddCharParameter(sqlComm, "@Suffix",Suffix);
				AddCharParameter(sqlComm, "@Gender",Gender);
				AddCharParameter(sqlComm, "@FormalSalutation",FormalSalutation);
				AddCharParameter(sqlComm, "@InformalSalutation",InformalSalutation);
				AddCharParameter(sqlComm, "@FileAs",FileAs);				
				AddIntParameter(sqlComm, "@ParentID",ParentID);
				AddCharParameter(sqlComm, "@OtherRef",	OtherRef);
				AddIntParameter(sqlComm, "@AddrID1",AddrID1);
				AddIntParameter(sqlComm, "@AddrID2",AddrID2);
				AddIntParameter(sqlComm, "@AddrID3",AddrID3);				
				AddCharParameter(sqlComm, "@Phone1",Phone1);
				AddCharParameter(sqlComm, "@Phone2",Phone2);
				AddCharParameter(sqlComm, "@Mobile1",Mobile1);
				AddCharParameter(sqlComm, "@Mobile2",Mobile2);
				AddCharParameter(sqlComm, "@Fax",Fax);
                AddCharParameter(sqlComm, "@SkypeID", SkypeID);
				AddCharParameter(sqlComm, "@Email1",Email1);
				AddCharParameter(sqlComm, "@Email2",Email2);
				AddCharParameter(sqlComm, "@Web",Web);
				AddCharParameter(sqlComm, "@Other1",Other1);
				AddCharParameter(sqlComm, "@Other2",Other2);
				AddIntParameter(sqlComm, "@Contact1ID",Contact1ID);
				AddCharParameter(sqlComm, "@Contact1",Contact1);
				AddIntParameter(sqlComm, "@Contact1AddrID",Contact1AddrID);
				AddCharParameter(sqlComm, "@Position1",Position1);
				AddIntParameter(sqlComm, "@Contact2ID",Contact2ID);
				AddCharParameter(sqlComm, "@Contact2",Contact2);
				AddIntParameter(sqlComm, "@Contact2AddrID",Contact2AddrID);
				AddCharParameter(sqlComm, "@Position2",Position2);
				AddIntParameter(sqlComm, "@CampaignID",CampaignID);
				AddIntParameter(sqlComm, "@SourceID",ClientSourceID);
				AddIntParameter(sqlComm, "@RefByID",RefByID);
				AddIntParameter(sqlComm, "@OrgPartnerID",OrgPartnerID);
				AddDateParameter(sqlComm, "@TakeOnDate",TakeOnDate);
				AddIntParameter(sqlComm, "@BusinessTypeID",BusinessTypeID);
				AddDateParameter(sqlComm, "@YearEnd",YearEnd);
				AddCharParameter(sqlComm, "@YearEndDDMM",YearEndDayMonth);
				AddDateParameter(sqlComm, "@ARDate",ARDate);
				AddCharParameter(sqlComm, "@ARDateDDMM",ARDateDayMonth);
				AddIntParameter(sqlComm, "@NominalID",NominalID);
				AddIntParameter(sqlComm, "@VATID",VATID);
				AddCharParameter(sqlComm, "@VATCode",VATCode);
				AddDblParameter(sqlComm, "@VATRate",VATRate);
				AddCharParameter(sqlComm, "@VATNumber",VATNumber);
				AddIntParameter(sqlComm, "@CurrencyID",CurrencyID);
				AddIntParameter(sqlComm, "@CreditTermsID",CreditTermsID);
				AddIntParameter(sqlComm, "@SettlementDays",SettlementDays);
				AddDblParameter(sqlComm, "@SettlementDisc",SettlementDisc);
				AddIntParameter(sqlComm, "@WIPDiscID",WIPDiscID);
				AddDblParameter(sqlComm, "@GroupFeesLimit",GroupFeesLimit);
				AddDblParameter(sqlComm, "@FeesLimit",FeesLimit);
				AddNTextParameter(sqlComm, "@StatementMessage",StatementMessage);
				AddDblParameter(sqlComm, "@FeesBudget", FeesBudget);
				AddDateParameter(sqlComm, "@FeesBudgetDt", FeesBudgetDt);
				AddDblParameter(sqlComm, "@FeesProv", FeesProv);
				AddDateParameter(sqlComm, "@FeesProvDt", FeesProvDt);
				AddDblParameter(sqlComm, "@GroupWIPLimit", GroupWIPLimit);
				AddDblParameter(sqlComm, "@WIPLimit", WIPLimit);
				AddDblParameter(sqlComm, "@WIPBudget",WIPBudget);
				AddDateParameter(sqlComm, "@WIPBudgetDt",WIPBudgetDt);
				AddDblParameter(sqlComm, "@WIPProv",WIPProv);
				AddDateParameter(sqlComm, "@WIPProvDt",WIPProvDt);
				AddIntParameter(sqlComm, "@OfficeID",OfficeID);
				AddIntParameter(sqlComm, "@PartnerID",PartnerID);
				AddIntParameter(sqlComm, "@DeptID",DeptID);
				AddIntParameter(sqlComm, "@ManagerID",ManagerID);
				AddIntParameter(sqlComm, "@LeadStaffID",LeadStaffID);
				AddNTextParameter(sqlComm, "@Services",	ServicesUsed);
				AddNTextParameter(sqlComm, "@ServicesDesc",ServicesUsedDesc);
				AddIntParameter(sqlComm, "@StatusID",StatusID);
				AddCharParameter(sqlComm, "@Reason",Reason);
				AddIntParameter(sqlComm, "@SetByID",SetByID);
				AddDateParameter(sqlComm, "@DateSet",DateSet);
				AddCharParameter(sqlComm, "@Password",Password);
				AddCharParameter(sqlComm, "@SendMail",SendMail);
				AddIntParameter(sqlComm, "@MaritalStatusID",MaritalStatusID);
				AddDateParameter(sqlComm, "@DOB",DateOfBirth);
				AddCharParameter(sqlComm, "@SpouseName",SpouseName);
				AddDateParameter(sqlComm, "@SDOB",SpouseDateOfBirth);	
				AddNTextParameter(sqlComm, "@Categories",Categories);
				// ref1, ref2 and ref3 fill RegNo_NI_LLPRegNo_UTR, CTRef_UTR and PayeRef. Each is
				// trimmed, so all three must be non-null.
				AddCharParameter(sqlComm, "@RegNo_NI_LLPRegNo_UTR",ref1.Trim());
				AddCharParameter(sqlComm, "@CTRef_UTR",ref2.Trim());
				AddCharParameter(sqlComm, "@PayeRef",ref3.Trim());
				AddNTextParameter(sqlComm, "@CategoriesDesc",CategoriesDesc);
				// LastChangedBy is taken from UserID, the current user, not from a property of the
				// client.
				AddIntParameter(sqlComm, "@LastChangedBy", UserID);
				AddDateParameter(sqlComm, "@LastChangedOn",LastChangedOn);
				// The affected-row count is discarded, so success means only that no SqlException
				// was raised.
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				// Commit must come before Close, because closing a connection with a pending
				// transaction rolls that transaction back.
				sqlTran.Commit();									
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch(SqlException SQLErr)
			{
				ErrorMsg  = SQLErr.Message.ToString();				
				// SqlTransaction.Connection becomes null once the transaction has committed or
				// rolled back. When Open or BeginTransaction fails, sqlTran may still hold an
				// earlier, finished transaction; the null check skips Rollback in that case, since
				// Rollback would throw.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if (sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
                return false;
			}
			finally{}
		}

		/// <summary>
		/// Returns true once the row is committed, with ID set to the new identity. SQL errors go
		/// to ErrorMsg and return false, as in UpdateData.
		/// </summary>
		public bool InsertData()
		{
			try
			{
				// GenerateID runs before the connection is opened and before the transaction
				// begins.
				GenerateID();				
				SqlDataReader dtreader=null;
				if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();

				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;
			
				// ID is not in the column list, and the batch ends with SELECT @@IDENTITY. The
				// INSERT returns no result set, so the reader's first row carries the identity
				// value in a column named ID. CreatedBy and LastChangedBy both come from UserID.
				sqlComm.CommandText = "INSERT INTO Client (RefID,\tCode, NameID, EntityTypeID, ClientType, " +
					"PersonalName, TitleID, SuffixID, Title,\tFirstName, MiddleName, LastName, Suffix, " +
					"Gender, FormalSalutation, InformalSalutation, FileAs, ParentID, OtherRef, AddrID1, AddrID2, AddrID3, " +
					"Phone1,Phone2 ,Mobile1, Mobile2, Fax, SkypeID, Email1, Email2, Web,Other1 , Other2, " +
					"Contact1ID, Contact1, Contact1AddrID, Position1, Contact2ID, Contact2, Contact2AddrID, Position2, " +
					"CampaignID, ClientSourceID, RefByID, OrgPartnerID, TakeOnDate, BusinessTypeID, YearEnd, YearEndDDMM, ARDate, ARDateDDMM, " +
					"NominalID, VATID, VATCode, VATRate, VATNumber, CurrencyID, CreditTermsID, SettlementDays, " +
					"SettlementDisc, WIPDiscID, GroupFeesLimit, FeesLimit,StatementMessage, FeesBudget, FeesBudgetDt, FeesProv, FeesProvDt, " +
					"GroupWIPLimit, WIPLimit, WIPBudget, WIPBudgetDt, WIPProv, WIPProvDt, OfficeID, PartnerID, DeptID, ManagerID,  " +
					"LeadStaffID, ServicesUsed, ServicesUsedDesc,StatusID, Reason, SetByID, DateSet, Password, " +
					"SendMail, MaritalStatusID, DateOfBirth, SpouseName,SpouseDateOfBirth, Categories, CategoriesDesc, RegNo_NI_LLPRegNo_UTR, CTRef_UTR, PayeRef, " +
					"CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) " +
					"VALUES (@RefID, @Code, @NameID, @EntityTypeID, @ClientType, @Name, @TitleID, @SuffixID, @Title, " +
					"@FirstName, @MiddleName, @LastName, @Suffix, @Gender, @FormalSalutation, @InformalSalutation, @FileAs, " +
					"@ParentID, @OtherRef, @AddrID1, @AddrID2, @AddrID3,@Phone1, @Phone2, @Mobile1, @Mobile2, " +
					"@Fax, @SkypeID, @Email1, @Email2, @Web, @Other1, @Other2, @Contact1ID, @Contact1," +
					"@Contact1AddrID, @Position1, @Contact2ID, @Contact2, @Contact2AddrID, @Position2, " +
					"@CampaignID, @SourceID, @RefByID, @OrgPartnerID, @TakeOnDate, @BusinessTypeID, @YearEnd, @YearEndDDMM, @ARDate, @ARDateDDMM, @NominalID, @VATID, " +
					"@VATCode, @VATRate, @VATNumber, @CurrencyID, @CreditTermsID, @SettlementDays, @SettlementDisc," +
					"@WIPDiscID, @GroupFeesLimit, @FeesLimit,@StatementMessage, @FeesBudget, @FeesBudgetDt, @FeesProv, @FeesProvDt, @GroupWIPLimit, @WIPLimit, @WIPBudget," +
					"@WIPBudgetDt, @WIPProv, @WIPProvDt, @OfficeID, @PartnerID, @DeptID, @ManagerID, @LeadStaffID," +
					"@Services, @ServicesDesc,@StatusID, @Reason, @SetByID, @DateSet, @Password, @SendMail,  @MaritalStatusID," +
					"@DOB, @SpouseName,@SDOB, @Categories, @CategoriesDesc, @RegNo_NI_LLPRegNo_UTR, @CTRef_UTR, @PayeRef, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) SELECT @@IDENTITY AS ID";

				AddIntParameter(sqlComm, "@RefID",RefID);
				AddCharParameter(sqlComm, "@Code",Code.Trim());
				AddIntParameter(sqlComm, "@NameID",NameID);
				AddIntParameter(sqlComm, "@EntityTypeID",EntityTypeID);
				AddCharParameter(sqlComm, "@ClientType",ClientType);
				AddCharParameter(sqlComm, "@Name",PersonalName);
				AddIntParameter(sqlComm, "@TitleID",TitleID);
				AddIntParameter(sqlComm, "@SuffixID",SuffixID);
				AddCharParameter(sqlComm, "@Title",Title);
				AddCharParameter(sqlComm, "@FirstName",FirstName);
				AddCharParameter(sqlComm, "@MiddleName",MiddleName);
				AddCharParameter(sqlComm, "@LastName",LastName);
				AddCharParameter(sqlComm, "@Suffix",Suffix);
				AddCharParameter(sqlComm, "@Gender",Gender);
				AddCharParameter(sqlComm, "@FormalSalutation",FormalSalutation);
				AddCharParameter(sqlComm, "@InformalSalutation",InformalSalutation);
				AddCharParameter(sqlComm, "@FileAs",FileAs);
				AddIntParameter(sqlComm, "@ParentID",ParentID);
				// Unlike UpdateData, OtherRef is trimmed on insert, so a null OtherRef throws
				// NullReferenceException here.
				AddCharParameter(sqlComm, "@OtherRef",OtherRef.Trim());				
				AddIntParameter(sqlComm, "@AddrID1",AddrID1);
				AddIntParameter(sqlComm, "@AddrID2",AddrID2);
				AddIntParameter(sqlComm, "@AddrID3",AddrID3);				
				AddCharParameter(sqlComm, "@Phone1",Phone1);
				AddCharParameter(sqlComm, "@Phone2",Phone2);
				AddCharParameter(sqlComm, "@Mobile1",Mobile1);
				AddCharParameter(sqlComm, "@Mobile2",Mobile2);
				AddCharParameter(sqlComm, "@Fax",Fax);
                AddCharParameter(sqlComm, "@SkypeID", SkypeID);
				AddCharParameter(sqlComm, "@Email1",Email1);
				AddCharParameter(sqlComm, "@Email2",Email2);
				AddCharParameter(sqlComm, "@Web",Web);
				AddCharParameter(sqlComm, "@Other1",Other1);
				AddCharParameter(sqlComm, "@Other2",Other2);
				AddIntParameter(sqlComm, "@Contact1ID",Contact1ID);
				AddCharParameter(sqlComm, "@Contact1",Contact1);
				AddIntParameter(sqlComm, "@Contact1AddrID",Contact1AddrID);
				AddCharParameter(sqlComm, "@Position1",Position1);
				AddIntParameter(sqlComm, "@Contact2ID",Contact2ID);
				AddCharParameter(sqlComm, "@Contact2",Contact2);
				AddIntParameter(sqlComm, "@Contact2AddrID",Contact2AddrID);
				AddCharParameter(sqlComm, "@Position2",Position2);
				AddIntParameter(sqlComm, "@CampaignID",CampaignID);
				AddIntParameter(sqlComm, "@SourceID",ClientSourceID);
				AddIntParameter(sqlComm, "@RefByID",RefByID);
				AddIntParameter(sqlComm, "@OrgPartnerID",OrgPartnerID);
				AddDateParameter(sqlComm, "@TakeOnDate",TakeOnDate);
				AddIntParameter(sqlComm, "@BusinessTypeID",BusinessTypeID);
				AddDateParameter(sqlComm, "@YearEnd",YearEnd);
				AddCharParameter(sqlComm, "@YearEndDDMM",YearEndDayMonth);
				AddDateParameter(sqlComm, "@ARDate",ARDate);
				AddCharParameter(sqlComm, "@ARDateDDMM",ARDateDayMonth);
				AddIntParameter(sqlComm, "@NominalID",NominalID);
				AddIntParameter(sqlComm, "@VATID",VATID);
				AddCharParameter(sqlComm, "@VATCode",VATCode);
				AddDblParameter(sqlComm, "@VATRate",VATRate);
				AddCharParameter(sqlComm, "@VATNumber",VATNumber);
				AddIntParameter(sqlComm, "@CurrencyID",CurrencyID);
				AddIntParameter(sqlComm, "@CreditTermsID",CreditTermsID);
				AddIntParameter(sqlComm, "@SettlementDays",SettlementDays);
				AddDblParameter(sqlComm, "@SettlementDisc",SettlementDisc);
				AddIntParameter(sqlComm, "@WIPDiscID",WIPDiscID);
				AddDblParameter(sqlComm, "@GroupFeesLimit",GroupFeesLimit);
				AddDblParameter(sqlComm, "@FeesLimit",FeesLimit);
				AddNTextParameter(sqlComm, "@StatementMessage",StatementMessage);
				AddDblParameter(sqlComm, "@FeesBudget", FeesBudget);
				AddDateParameter(sqlComm, "@FeesBudgetDt", FeesBudgetDt);
				AddDblParameter(sqlComm, "@FeesProv", FeesProv);
				AddDateParameter(sqlComm, "@FeesProvDt", FeesProvDt);
				AddDblParameter(sqlComm, "@GroupWIPLimit", GroupWIPLimit);
				AddDblParameter(sqlComm, "@WIPLimit", WIPLimit);
				AddDblParameter(sqlComm, "@WIPBudget",WIPBudget);
				AddDateParameter(sqlComm, "@WIPBudgetDt",WIPBudgetDt);
				AddDblParameter(sqlComm, "@WIPProv",WIPProv);
				AddDateParameter(sqlComm, "@WIPProvDt",WIPProvDt);
				AddIntParameter(sqlComm, "@OfficeID",OfficeID);
				AddIntParameter(sqlComm, "@PartnerID",PartnerID);
				AddIntParameter(sqlComm, "@DeptID",DeptID);
				AddIntParameter(sqlComm, "@ManagerID",ManagerID);
				AddIntParameter(sqlComm, "@LeadStaffID",LeadStaffID);
				AddNTextParameter(sqlComm, "@Services",	ServicesUsed);
				AddNTextParameter(sqlComm, "@ServicesDesc",ServicesUsedDesc);
				AddIntParameter(sqlComm, "@StatusID",StatusID);
				AddCharParameter(sqlComm, "@Reason",Reason);
				AddIntParameter(sqlComm, "@SetByID",SetByID);
				AddDateParameter(sqlComm, "@DateSet",DateSet);
				AddCharParameter(sqlComm, "@Password",Password);
				AddCharParameter(sqlComm, "@SendMail",SendMail);
				AddIntParameter(sqlComm, "@MaritalStatusID",MaritalStatusID);
				AddDateParameter(sqlComm, "@DOB",DateOfBirth);
				AddCharParameter(sqlComm, "@SpouseName",SpouseName);
				AddDateParameter(sqlComm, "@SDOB",SpouseDateOfBirth);	
				AddNTextParameter(sqlComm, "@Categories",Categories);
				AddNTextParameter(sqlComm, "@CategoriesDesc",CategoriesDesc);
				AddCharParameter(sqlComm, "@RegNo_NI_LLPRegNo_UTR",ref1.Trim());
				AddCharParameter(sqlComm, "@CTRef_UTR",ref2.Trim());
				AddCharParameter(sqlComm, "@PayeRef",ref3.Trim());
				AddIntParameter(sqlComm, "@CreatedBy",UserID);
				AddDateParameter(sqlComm, "@CreatedOn",CreatedOn);
				AddIntParameter(sqlComm, "@LastChangedBy", UserID);
				AddDateParameter(sqlComm, "@LastChangedOn",LastChangedOn);
				// ExecuteReader is used instead of ExecuteNonQuery because the batch returns the
				// identity row.
				dtreader = sqlComm.ExecuteReader();

				// If no row comes back, ID keeps whatever value it had before the insert.
				if(dtreader.Read()) 
				{
					// @@IDENTITY is a numeric value that arrives as a decimal, so it is converted
					// to int. For example, 1057m becomes 1057.
					ID = Convert.ToInt32(dtreader["ID"]);
				}
				sqlComm.Parameters.Clear();
				// The reader is closed before Commit, because a transaction cannot commit while a
				// data reader is still open on its connection.
				dtreader.Close();

				sqlTran.Commit();									
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch(SqlException SQLErr)
			{
				ErrorMsg  = SQLErr.Message.ToString();				
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if (sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
                return false;
			}
			finally
			{
	
			}
		}

		/// <summary>
		/// Returns the ID of the first Client row whose RefID matches, or 0 when none does. The
		/// method never opens sqlConn, so the connection must already be open when it is called; it
		/// closes sqlConn before returning.
		/// </summary>
		private int GetID(int intRefnID)
		{
			int intID = 0;
			strSQL = "SELECT ID from Client Where RefID = @RefID";
			sqlComm = new SqlCommand(strSQL,sqlConn);
			AddIntParameter(sqlComm,"@RefID",intRefnID);			
			oReader = sqlComm.ExecuteReader();
			if (oReader.Read())
			{
				// The value goes through ToString before Convert.ToInt32, so a NULL ID would
				// become an empty string and throw FormatException.
				intID = Convert.ToInt32(oReader["ID"].ToString());
			}
			oReader.Close();
			sqlConn.Close();
			sqlComm.Dispose();
			return intID;
		}

		/// <summary>
		/// Looks up the contact on a new connection built from sqlConn's connection string. sqlConn
		/// and any transaction on it are left untouched, but the shared sqlComm and strSQL fields
		/// are overwritten.
		/// </summary>
		public bool IsContactExists(int ContactID)
		{
			int intID = 0;
			strSQL = "SELECT ID from Contact Where ID = @ID";

			SqlConnection MyConn = new SqlConnection(sqlConn.ConnectionString);

			if (MyConn.State == ConnectionState.Closed)
			{
				MyConn.Open();
			}
			sqlComm = new SqlCommand(strSQL,MyConn);
			AddIntParameter(sqlComm,"@ID",ContactID);			
			SqlDataReader MyReader=null;

			MyReader = sqlComm.ExecuteReader();
			if (MyReader.Read())
			{
				intID = Convert.ToInt32(MyReader["ID"].ToString());
			}
			MyReader.Close();
			MyConn.Close();
			MyConn.Dispose();
			sqlComm.Dispose();
			// True only when a row is found and its ID is positive. A missing row, or a stored ID
			// of 0, gives false.
			return (intID > 0);
		}

		/// <summary>
		/// Deletes the client loaded by FetchData together with its jobs and contacts. Every check
		/// that the client and its addresses and name can be deleted is done before anything is
		/// removed. After that, the jobs, recurring jobs, contacts and the client are deleted in
		/// separate steps, each in its own transaction. A failure partway through leaves the
		/// earlier steps committed; if deleting the jobs fails, the method stops and returns false.
		/// </summary>
		public bool DeleteData()
		{

			// An ID of 0 means no client is loaded, so nothing is checked or deleted.
			if (ID == 0)
			{
				ErrorMsg = "Client ID is Missing";
				return false;
			}
			else
			{
				// FetchData runs before the checks, and AddrID1 to AddrID3 and NameID are read
				// only after it.
				FetchData();
				// IsClientDeletable sets ErrorMsg itself when it refuses.
				if (!IsClientDeletable(ID)) return false;

				// The address and name flags are captured before any row is removed. They are
				// passed to DeleteClient, which receives whether each address and the name may go.
				bool Addr1Del = IsAddressDeletable("Client", AddrID1);
				bool Addr2Del = IsAddressDeletable("Client", AddrID2);
				bool Addr3Del = IsAddressDeletable("Client", AddrID3);
				bool NameDel =  IsNameDeletable("Client", NameID);
		
				// DeleteJobs writes its failure text to strErrMsg, which is copied to ErrorMsg
				// here for the caller.
				if (!DeleteJobs())
				{
					ErrorMsg = strErrMsg;
					return false;
				}
				// The results of DeleteRecJobs, DeleteContacts and DeleteClient are not checked.
				// Once the jobs step succeeds, the method returns true.
				DeleteRecJobs();

				DeleteContacts("Client", ID);
				
				DeleteClient(NameDel, Addr1Del, Addr2Del, Addr3Del);
				return true;
			}
		}


		/// <summary>
		/// Reads the ClientType column for the given ID, which fills in the deletion refusal
		/// messages. If no row is found, the value defaults to "Client".
		/// </summary>
		private string GetClientProspectType(int iClientID)
		{
			string strType="Client";
			strSQL = "SELECT ClientType from Client Where ID = @ID";

			sqlComm = new SqlCommand(strSQL,sqlConn);
			// An open sqlConn is closed before Open, so calling this ends any work another method
			// had pending on that connection.
			if (sqlComm.Connection.State != ConnectionState.Closed)
			{
				sqlComm.Connection.Close();
			}
			sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			sqlComm.Parameters["@ID"].Value = iClientID;			
			sqlComm.Connection.Open();
			
			oReader = sqlComm.ExecuteReader();
			if (oReader.Read())
			{
				// A NULL ClientType becomes an empty string, not "Client". A refusal then reads
				// "Transaction already exists for this , cannot delete".
				strType = oReader["ClientType"].ToString();
			}
			oReader.Close();
			sqlComm.Connection.Close();
			sqlComm.Dispose();

			return strType;

		}


		/// <summary>
		/// Tests the tables in a fixed order and stops at the first match, setting ErrorMsg and
		/// returning false. Rows in WIP, JOURNAL, WORKSCHEDULE, ClientReceipt, ClientPayments, or
		/// ClientTransfers in either direction count as transactions. A CLIENT row pointing at this
		/// ID through ParentID means the client is a group.
		/// </summary>
		public bool IsClientDeletable(int iClientID)
		{
	
			string strClientType = GetClientProspectType(iClientID);
			// IsClientExists returns true when its query throws. A failed query therefore also
			// blocks deletion, and the message set below replaces the exception text it stored.
			if (IsClientExists("WIP", "ClientID", iClientID))
            {
                ErrorMsg = "Transaction already exists for this " + strClientType + ", cannot delete";
				return false;
            }
            else if (IsClientExists("JOURNAL", "ClientID", iClientID))
            {
                ErrorMsg = "Transaction already exists for this " + strClientType + ", cannot delete";
				return false;
            }
            else if (IsClientExists("WORKSCHEDULE", "ClientID", iClientID))
            {
                ErrorMsg = "Transaction already exists for this " + strClientType + ", cannot delete";
				return false;
            }
            else if (IsClientExists("CLIENT", "ParentID", iClientID))
            {
                // The \n splits the message over two lines where it is displayed.
                ErrorMsg = "This " + strClientType +" has been defined as a Group \nfor one of more Clients, cannot delete";
				return false;
            }
            else if (IsClientExists("ClientReceipt", "ClientID", iClientID))
            {
                ErrorMsg = "Transaction already exists for this " + strClientType + ", cannot delete";
				return false;
            }
            else if (IsClientExists("ClientPayments", "ClientID", iClientID))
            {
                ErrorMsg = "Transaction already exists for this " + strClientType + ", cannot delete";
				return false;
            }
            else if (IsClientExists("ClientTransfers", "FromClientID", iClientID))
            {
                ErrorMsg = "Transaction already exists for this " + strClientType + ", cannot delete";
				return false;
			}
            else if (IsClientExists("ClientTransfers", "ToClientID", iClientID))
            {
                ErrorMsg = "Transaction already exists for this " + strClientType + ", cannot delete";
				return false;
            }
            else
                return true;

		}

		/// <summary>
		/// Counts the rows in strTableName whose strFieldName equals intClntID. Only the ID value
		/// is a parameter; the table and field names are joined into the SQL text, so callers pass
		/// fixed identifiers, as every call here does.
		/// </summary>
		private bool IsClientExists(string strTableName, string strFieldName, int intClntID)
		{
			int iExists = 0;
			strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @ClntID ";
			// For ParentID, a row that is its own parent is left out. With client 42: a row with
			// ID 42 and ParentID 42 is not counted, while ID 50 with ParentID 42 is, which makes
			// 42 a group.
			if (strFieldName == "ParentID") strSQL = strSQL + "And ID <> ParentID ";

			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				if (sqlComm.Connection.State != ConnectionState.Closed)
				{
					sqlComm.Connection.Close();
				}
				AddIntParameter(sqlComm, "@ClntID", intClntID);
				sqlComm.Connection.Open();
				oReader = sqlComm.ExecuteReader();
				if (oReader.Read())
				{
					// COUNT never returns NULL, so the value always parses. Any count of 1 or more
					// means the client is referenced.
					iExists = Convert.ToInt32(oReader["RECCOUNT"].ToString());
				}
				oReader.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				if (iExists > 0) return true;
				else return false;
			}
			catch(Exception e)
			{
				sqlComm.Connection.Close();
				ErrorMsg = e.ToString();
				// An error returns true, which makes the caller treat the client as in use and
				// refuse the delete.
				return true;
			}
		}

		/// <summary>
		/// Deletes every job row from PrepareJobDelete, along with each address the row flags for
		/// deletion, in one transaction. It returns true when the table is null or empty. On
		/// failure it stores the exception text in strErrMsg and returns false.
		/// </summary>
		private bool DeleteJobs()
		{
			DataTable theTable = PrepareJobDelete();
			if (theTable == null) return true;
			else if (theTable.Rows.Count == 0) return true;
			else
			{
				DataRow theRow;
				// The job contacts are deleted before the transaction begins, so they stay deleted
				// even if the job deletes below roll back.
				foreach (DataRow aRow in theTable.Rows)
				{
					theRow = (DataRow)aRow;
					DeleteContacts("Job", SetIntegerValue(theRow["ID"]));
				}

				if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();

				
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				try
				{
					foreach (DataRow aRow in theTable.Rows)
					{
						theRow = (DataRow)aRow;
						
						// One command is reused for every statement. Parameters are cleared after
						// each execution so @ID can be added again without a duplicate-name error.
						sqlComm.CommandText = "DELETE FROM JOB WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(theRow["ID"]));						
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();

						// Only the exact string "Yes" deletes the address. Any other value,
						// including a NULL that ToString turns into "", keeps it.
						if (theRow["DelAddr1"].ToString() == "Yes")
						{
							sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
							AddIntParameter(sqlComm, "@ID", SetIntegerValue(theRow["AddrID1"]));						
							sqlComm.ExecuteNonQuery();
							sqlComm.Parameters.Clear();
						}

						if (theRow["DelAddr2"].ToString() == "Yes")
						{
							sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
							AddIntParameter(sqlComm, "@ID", SetIntegerValue(theRow["AddrID2"]));						
							sqlComm.ExecuteNonQuery();
							sqlComm.Parameters.Clear();
						}

						if (theRow["DelAddr3"].ToString() == "Yes")
						{
							sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
							AddIntParameter(sqlComm, "@ID", SetIntegerValue(theRow["AddrID3"]));						
							sqlComm.ExecuteNonQuery();
							sqlComm.Parameters.Clear();
						}
					}
						
					// All job and address deletes commit together, so a failure on any row leaves
					// every job in place.
					sqlTran.Commit();									
					sqlConn.Close();
					sqlComm.Dispose();
					return true;
				}
				catch (Exception e)
				{
					// The full exception text, not just the message, goes into strErrMsg, and the
					// rollback undoes every delete made in this transaction.
					strErrMsg = e.ToString();
					sqlTran.Rollback();
					sqlConn.Close();
					sqlComm.Dispose();
					return false;
				}
			}
		}


	}
}
