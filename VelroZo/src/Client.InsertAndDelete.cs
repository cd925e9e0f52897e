/*
 * Saves a client record's in-memory fields to the Client table, creates new client rows, and
 * deletes a client with the rows that hang off it. The insert and the update both follow the same
 * sequence: reset the shared sqlConn, open it, start a transaction on it, bind every field as a
 * typed parameter through the Add*Parameter helpers, run the statement, then commit and close. If
 * a SqlException occurs, they copy its message to ErrorMsg, roll back, close and return false. All
 * methods here reuse the class-level sqlConn, sqlComm, sqlTran, strSQL and oReader fields, so each
 * call replaces the command and reader the previous call left in them. DeleteData expects ID to be
 * set and runs its checks before any row is removed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VelroZo
{
    public partial class Client
    {
        #region Client Modified
        /// <summary>
        /// Writes every editable column of the Client row whose ID equals the ID field, inside one
        /// transaction. RefID, Code, ClientType, BIC, IBAN, the two balances, CreatedBy/CreatedOn
        /// and IncorporationDate are not in this statement, so those columns keep their inserted
        /// values. If no row matches ID, zero rows change and the method still returns true,
        /// because the affected-row count is ignored.
        /// </summary>
        public bool UpdateCriticalData()
        {
            try
            {
                // Opening a connection that is already open throws InvalidOperationException, so
                // any state left by an earlier call is closed first and the connection is always
                // reopened fresh.
                if (sqlConn.State == ConnectionState.Open)
                {
                    sqlConn.Close();
                }
                sqlConn.Open();
                // Once the connection has a pending local transaction, SqlClient refuses to run a
                // command unless its Transaction property points to that transaction, so both
                // properties are set before execution.
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // Parameter names do not always match property names: @Name carries PersonalName,
                // @SourceID carries ClientSourceID, @Services carries ServicesUsed, and @DOB/@SDOB
                // carry the two birth dates. Any parameter named here but not added below makes
                // the statement fail with a SqlException.
                sqlComm.CommandText = "UPDATE Client Set NameID = @NameID, EntityTypeID = @EntityTypeID, PersonalName = @Name, TitleID = @TitleID, SuffixID = @SuffixID, Title = @Title, FirstName = @FirstName, MiddleName = @MiddleName, LastName = @LastName, Suffix = @Suffix, Gender = @Gender, FormalSalutation = @FormalSalutation, InformalSalutation = @InformalSalutation, FileAs = @FileAs, ParentID = @ParentID, OtherRef = @OtherRef, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3,AddrID4 = @AddrID4,AddrID5 = @AddrID5,AddrID6 = @AddrID6, Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, SkypeID=@SkypeID, Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2,Contact1ID = @Contact1ID, Contact1 = @Contact1, Contact1AddrID = @Contact1AddrID, Position1 = @Position1, Contact2ID = @Contact2ID, Contact2 = @Contact2, Contact2AddrID = @Contact2AddrID, Position2 = @Position2, CampaignID = @CampaignID,ClientSourceID = @SourceID , RefByID = @RefByID,OrgPartnerID  = @OrgPartnerID, TakeOnDate = @TakeOnDate, BusinessTypeID = @BusinessTypeID, YearEnd\t= @YearEnd, YearEndDDMM = @YearEndDDMM, ARDate = @ARDate, ARDateDDMM = @ARDateDDMM, NominalID = @NominalID, VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, VATNumber = @VATNumber, CurrencyID = @CurrencyID, CreditTermsID = @CreditTermsID, SettlementDays = @SettlementDays, SettlementDisc = @SettlementDisc, WIPDiscID = @WIPDiscID, GroupFeesLimit = @GroupFeesLimit, FeesLimit = @FeesLimit,StatementMessage=@StatementMessage,StatementMessage1=@StatementMessage1, StatementMessage2 = @StatementMessage2, StatementMessage3 = @StatementMessage3, StatementMessage4 = @StatementMessage4, StatementMessage5 = @StatementMessage5,StatementMessage6 = @StatementMessage6,StatementMessage7=@StatementMessage7, StatementMessage8 = @StatementMessage8, StatementMessage9 = @StatementMessage9, StatementMessage10 = @StatementMessage10, StatementMessage11 = @StatementMessage11,StatementMessage12=@StatementMessage12, FeesBudget = @FeesBudget, FeesBudgetDt = @FeesBudgetDt, FeesProv = @FeesProv, FeesProvDt = @FeesProvDt, GroupWIPLimit = @GroupWIPLimit, WIPLimit = @WIPLimit, WIPBudget = @WIPBudget, WIPBudgetDt = @WIPBudgetDt, WIPProv = @WIPProv, WIPProvDt = @WIPProvDt, OfficeID = @OfficeID, PartnerID = @PartnerID, DeptID = @DeptID, ManagerID\t= @ManagerID, LeadStaffID = @LeadStaffID, ServicesUsed = @Services, ServicesUsedDesc = @ServicesDesc,StatusID = @StatusID, Reason\t= @Reason, SetByID = @SetByID, DateSet = @DateSet, Password = @Password, SendMail = @SendMail,Sync_iPhone=@Sync_iPhone, MaritalStatusID = @MaritalStatusID, DateOfBirth = @DOB, SpouseName = @SpouseName,SpouseDateOfBirth = @SDOB, Categories = @Categories, CategoriesDesc = @CategoriesDesc, RegNo_NI_LLPRegNo_UTR=@RegNo_NI_LLPRegNo_UTR, CTRef_UTR=@CTRef_UTR, PayeRef=@PayeRef,PassportNumber=@PassportNumber, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn,CostCentreID = @CostCentreID,ChargeInterest=@ChargeInterest Where ID = @ID";

                // SqlClient binds parameters by name, so the order of these calls does not matter;
                // @ID is used only by the WHERE clause and picks the row to change.
                AddIntParameter(sqlComm, "@ID", ID);
                AddIntParameter(sqlComm, "@NameID", NameID);
                AddIntParameter(sqlComm, "@EntityTypeID", EntityTypeID);
                AddCharParameter(sqlComm, "@Name", PersonalName);
                AddIntParameter(sqlComm, "@TitleID", TitleID);
                AddIntParameter(sqlComm, "@SuffixID", SuffixID);
                AddCharParameter(sqlComm, "@Title", Title);
                AddCharParameter(sqlComm, "@FirstName", FirstName);
                AddCharParameter(sqlComm, "@MiddleName", MiddleName);
                AddCharParameter(sqlComm, "@LastName", LastName);
                AddCharParameter(sqlComm, "@Suffix", Suffix);
                AddCharParameter(sqlComm, "@Gender", Gender);
                AddCharParameter(sqlComm, "@FormalSalutation", FormalSalutation);
                AddCharParameter(sqlComm, "@InformalSalutation", InformalSalutation);
                AddCharParameter(sqlComm, "@FileAs", FileAs);
                AddIntParameter(sqlComm, "@ParentID", ParentID);
                AddCharParameter(sqlComm, "@OtherRef", OtherRef);
                AddIntParameter(sqlComm, "@AddrID1", AddrID1);
                AddIntParameter(sqlComm, "@AddrID2", AddrID2);
                AddIntParameter(sqlComm, "@AddrID3", AddrID3);
                AddIntParameter(sqlComm, "@AddrID4", AddrID4);
                AddIntParameter(sqlComm, "@AddrID5", AddrID5);
                AddIntParameter(sqlComm, "@AddrID6", AddrID6);
                AddCharParameter(sqlComm, "@Phone1", Phone1);
                AddCharParameter(sqlComm, "@Phone2", Phone2);
                AddCharParameter(sqlComm, "@Mobile1", Mobile1);
                AddCharParameter(sqlComm, "@Mobile2", Mobile2);
                AddCharParameter(sqlComm, "@Fax", Fax);
                AddCharParameter(sqlComm, "@SkypeID", SkypeID);
                AddCharParameter(sqlComm, "@Email1", Email1);
                AddCharParameter(sqlComm, "@Email2", Email2);
                AddCharParameter(sqlComm, "@Web", Web);
                AddCharParameter(sqlComm, "@Other1", Other1);
                AddCharParameter(sqlComm, "@Other2", Other2);
                AddIntParameter(sqlComm, "@Contact1ID", Contact1ID);
                AddCharParameter(sqlComm, "@Contact1", Contact1);
                AddIntParameter(sqlComm, "@Contact1AddrID", Contact1AddrID);
                AddCharParameter(sqlComm, "@Position1", Position1);
                AddIntParameter(sqlComm, "@Contact2ID", Contact2ID);
                AddCharParameter(sqlComm, "@Contact2", Contact2);
                AddIntParameter(sqlComm, "@Contact2AddrID", Contact2AddrID);
                AddCharParameter(sqlComm, "@Position2", Position2);
                AddIntParameter(sqlComm, "@CampaignID", CampaignID);
                AddIntParameter(sqlComm, "@SourceID", ClientSourceID);
                AddIntParameter(sqlComm, "@RefByID", RefByID);
                AddIntParameter(sqlComm, "@OrgPartnerID", OrgPartnerID);
                AddDateParameter(sqlComm, "@TakeOnDate", TakeOnDate);
                AddIntParameter(sqlComm, "@BusinessTypeID", BusinessTypeID);
                AddDateParameter(sqlComm, "@YearEnd", YearEnd);
                AddCharParameter(sqlComm, "@YearEndDDMM", YearEndDayMonth);
                AddDateParameter(sqlComm, "@ARDate", ARDate);
                AddCharParameter(sqlComm, "@ARDateDDMM", ARDateDayMonth);
                AddIntParameter(sqlComm, "@NominalID", NominalID);
                AddIntParameter(sqlComm, "@VATID", VATID);
                AddCharParameter(sqlComm, "@VATCode", VATCode);
                AddDblParameter(sqlComm, "@VATRate", VATRate);
                AddCharParameter(sqlComm, "@VATNumber", VATNumber);
                AddIntParameter(sqlComm, "@CurrencyID", CurrencyID);
                AddIntParameter(sqlComm, "@CreditTermsID", CreditTermsID);
                AddIntParameter(sqlComm, "@SettlementDays", SettlementDays);
                AddDblParameter(sqlComm, "@SettlementDisc", SettlementDisc);
                AddIntParameter(sqlComm, "@WIPDiscID", WIPDiscID);
                AddDblParameter(sqlComm, "@GroupFeesLimit", GroupFeesLimit);
                AddDblParameter(sqlComm, "@FeesLimit", FeesLimit);
                // The thirteen statement-message fields are bound as NText, so their length is not
                // limited the way the Char parameters may be.
                AddNTextParameter(sqlComm, "@StatementMessage", StatementMessage);
                AddNTextParameter(sqlComm, "@StatementMessage1", StatementMessage1);
                AddNTextParameter(sqlComm, "@StatementMessage2", StatementMessage2);
                AddNTextParameter(sqlComm, "@StatementMessage3", StatementMessage3);
                AddNTextParameter(sqlComm, "@StatementMessage4", StatementMessage4);
                AddNTextParameter(sqlComm, "@StatementMessage5", StatementMessage5);
                AddNTextParameter(sqlComm, "@StatementMessage6", StatementMessage6);
                AddNTextParameter(sqlComm, "@StatementMessage7", StatementMessage7);
                AddNTextParameter(sqlComm, "@StatementMessage8", StatementMessage8);
                AddNTextParameter(sqlComm, "@StatementMessage9", StatementMessage9);
                AddNTextParameter(sqlComm, "@StatementMessage10", StatementMessage10);
                AddNTextParameter(sqlComm, "@StatementMessage11", StatementMessage11);
                AddNTextParameter(sqlComm, "@StatementMessage12", StatementMessage12);
                AddDblParameter(sqlComm, "@FeesBudget", FeesBudget);
                AddDateParameter(sqlComm, "@FeesBudgetDt", FeesBudgetDt);
                AddDblParameter(sqlComm, "@FeesProv", FeesProv);
                AddDateParameter(sqlComm, "@FeesProvDt", FeesProvDt);
                AddDblParameter(sqlComm, "@GroupWIPLimit", GroupWIPLimit);
                AddDblParameter(sqlComm, "@WIPLimit", WIPLimit);
                AddDblParameter(sqlComm, "@WIPBudget", WIPBudget);
                AddDateParameter(sqlComm, "@WIPBudgetDt", WIPBudgetDt);
                AddDblParameter(sqlComm, "@WIPProv", WIPProv);
                AddDateParameter(sqlComm, "@WIPProvDt", WIPProvDt);
                AddIntParameter(sqlComm, "@OfficeID", OfficeID);
                AddIntParameter(sqlComm, "@PartnerID", PartnerID);
                AddIntParameter(sqlComm, "@DeptID", DeptID);
                AddIntParameter(sqlComm, "@ManagerID", ManagerID);
                AddIntParameter(sqlComm, "@LeadStaffID", LeadStaffID);
                AddNTextParameter(sqlComm, "@Services", ServicesUsed);
                AddNTextParameter(sqlComm, "@ServicesDesc", ServicesUsedDesc);
                AddIntParameter(sqlComm, "@StatusID", StatusID);
                AddCharParameter(sqlComm, "@Reason", Reason);
                AddIntParameter(sqlComm, "@SetByID", SetByID);
                AddDateParameter(sqlComm, "@DateSet", DateSet);
                AddCharParameter(sqlComm, "@Password", Password);
                AddCharParameter(sqlComm, "@SendMail", SendMail);
                AddCharParameter(sqlComm, "@Sync_iPhone", SynciPhone);
                AddIntParameter(sqlComm, "@MaritalStatusID", MaritalStatusID);
                AddDateParameter(sqlComm, "@DOB", DateOfBirth);
                AddCharParameter(sqlComm, "@SpouseName", SpouseName);
                AddDateParameter(sqlComm, "@SDOB", SpouseDateOfBirth);
                AddNTextParameter(sqlComm, "@Categories", Categories);
                // Trim is called on these four properties and not on the others, so they must not
                // be null; a null one throws NullReferenceException, which the SqlException
                // handler below does not catch.
                AddCharParameter(sqlComm, "@RegNo_NI_LLPRegNo_UTR", RegNumber.Trim());
                AddCharParameter(sqlComm, "@CTRef_UTR", CTNumberorUTRNumber.Trim());
                AddCharParameter(sqlComm, "@PayeRef", PayeReferenceNo.Trim());
                AddCharParameter(sqlComm, "@PassportNumber", PassportNumber.Trim());
                AddNTextParameter(sqlComm, "@CategoriesDesc", CategoriesDesc);
                // The last-changed user comes from UserID, the current user, not from a stored
                // field on the record, so every save stamps whoever ran it.
                AddIntParameter(sqlComm, "@LastChangedBy", UserID);
                AddDateParameter(sqlComm, "@LastChangedOn", LastChangedOn);
                AddIntParameter(sqlComm, "@CostCentreID", CostCentreID);
                AddCharParameter(sqlComm, "@ChargeInterest", ChargeInterest);
                // The returned row count is discarded, so success here means only that SQL Server
                // raised no error.
                sqlComm.ExecuteNonQuery();

                // Clearing the parameters before disposing lets the same SqlCommand instance be
                // reused without duplicate-name errors; the commit then makes the update permanent
                // before the connection is closed.
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;

            }
            catch (SqlException e)
            {
                // SqlTransaction.Connection becomes null once the transaction has completed. For
                // example, if Open fails, sqlTran still holds the transaction from the previous
                // call, which has already been committed, so the guard skips a Rollback that would
                // otherwise throw.
                ErrorMsg = e.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                // Calling Close on a connection that is already closed does nothing, so this is
                // reached whether the failure happened before or after Open.
                sqlConn.Close();
                return false;
            }
            finally
            {
            }
        }

        #endregion

        #region Client New

        /// <summary>
        /// Creates a new Client row from the current fields and, on success, replaces ID with the
        /// identity value SQL Server assigned. It returns false with ErrorMsg set on a
        /// SqlException. New rows start with zero fees and WIP balances, whatever the object holds.
        /// </summary>
        public bool InsertData()
        {
            try
            {
                // GenerateID runs before the connection is reset and before the transaction
                // begins, so any database work it does is not undone by the rollback below.
                GenerateID();

                SqlDataReader dr = null;
                if (sqlConn.State == ConnectionState.Open)
                {
                    sqlConn.Close();
                }
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;

                // The batch is an INSERT followed by SELECT @@IDENTITY, which returns the last
                // identity value created on this session. That value comes back as a one-row
                // result set with its column named ID, so the statement is run with ExecuteReader
                // rather than ExecuteNonQuery.
                sqlComm.CommandText = "INSERT INTO Client (RefID,\tCode, NameID, EntityTypeID, ClientType, PersonalName, TitleID, SuffixID, Title,\tFirstName, MiddleName, LastName, Suffix, Gender, FormalSalutation, InformalSalutation, FileAs, ParentID, OtherRef, AddrID1, AddrID2, AddrID3,AddrID4,AddrID5,AddrID6, Phone1, Phone2, Mobile1, Mobile2, Fax, SkypeID, Email1, Email2, Web, Other1, Other2, Contact1ID, Contact1, Contact1AddrID, Position1, Contact2ID, Contact2, Contact2AddrID, Position2, CampaignID, ClientSourceID, RefByID, OrgPartnerID, TakeOnDate, BusinessTypeID, YearEnd, YearEndDDMM, ARDate, ARDateDDMM, NominalID, VATID, VATCode, VATRate, VATNumber, CurrencyID, CreditTermsID, SettlementDays, SettlementDisc, WIPDiscID, GroupFeesLimit, FeesLimit,StatementMessage, FeesBudget, FeesBudgetDt, FeesProv, FeesProvDt, StatementMessage1,StatementMessage2, StatementMessage3,StatementMessage4, StatementMessage5, StatementMessage6, StatementMessage7, StatementMessage8, StatementMessage9, StatementMessage10,StatementMessage11, StatementMessage12, GroupWIPLimit, WIPLimit, WIPBudget, WIPBudgetDt, WIPProv, WIPProvDt, BIC, IBAN, OfficeID, PartnerID, DeptID, ManagerID, LeadStaffID, ServicesUsed, ServicesUsedDesc,StatusID, Reason, SetByID, DateSet, Password, SendMail,Sync_iPhone, MaritalStatusID, DateOfBirth, SpouseName,SpouseDateOfBirth, Categories, CategoriesDesc, RegNo_NI_LLPRegNo_UTR, CTRef_UTR, PayeRef,FeesBalance,WIPBalance,PassportNumber, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn,IncorporationDate,CostCentreID,ChargeInterest) VALUES (@RefID, @Code, @NameID, @EntityTypeID, @ClientType, @Name, @TitleID, @SuffixID, @Title, @FirstName, @MiddleName, @LastName, @Suffix, @Gender, @FormalSalutation, @InformalSalutation, @FileAs, @ParentID, @OtherRef, @AddrID1, @AddrID2, @AddrID3,@AddrID4,@AddrID5,@AddrID6, @Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @SkypeID, @Email1, @Email2, @Web, @Other1, @Other2, @Contact1ID, @Contact1, @Contact1AddrID, @Position1, @Contact2ID, @Contact2, @Contact2AddrID, @Position2, @CampaignID, @SourceID, @RefByID, @OrgPartnerID, @TakeOnDate, @BusinessTypeID, @YearEnd, @YearEndDDMM, @ARDate, @ARDateDDMM, @NominalID, @VATID, @VATCode, @VATRate, @VATNumber, @CurrencyID, @CreditTermsID, @SettlementDays, @SettlementDisc, @WIPDiscID, @GroupFeesLimit, @FeesLimit,@StatementMessage, @FeesBudget, @FeesBudgetDt, @FeesProv, @FeesProvDt, @StatementMessage1,@StatementMessage2, @StatementMessage3,@StatementMessage4, @StatementMessage5, @StatementMessage6, @StatementMessage7, @StatementMessage8, @StatementMessage9, @StatementMessage10,@StatementMessage11, @StatementMessage12, @GroupWIPLimit, @WIPLimit, @WIPBudget, @WIPBudgetDt, @WIPProv, @WIPProvDt, @BIC, @IBAN,@OfficeID, @PartnerID, @DeptID, @ManagerID, @LeadStaffID, @Services, @ServicesDesc,@StatusID, @Reason, @SetByID, @DateSet, @Password, @SendMail,@Sync_iPhone, @MaritalStatusID, @DOB, @SpouseName,@SDOB, @Categories, @CategoriesDesc, @RegNo_NI_LLPRegNo_UTR, @CTRef_UTR, @PayeRef,@FeesBalance,@WIPBalance,@PassportNumber, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn,@IncorporationDate,@CostCentreID,@ChargeInterest) SELECT @@IDENTITY AS ID";
                AddIntParameter(sqlComm, "@RefID", RefID);
                // Code and OtherRef are trimmed on insert only; the update statement sends
                // OtherRef as it stands and never rewrites Code.
                AddCharParameter(sqlComm, "@Code", Code.Trim());
                AddIntParameter(sqlComm, "@NameID", NameID);
                AddIntParameter(sqlComm, "@EntityTypeID", EntityTypeID);
                AddCharParameter(sqlComm, "@ClientType", ClientType);
                AddCharParameter(sqlComm, "@Name", PersonalName);
                AddIntParameter(sqlComm, "@TitleID", TitleID);
                AddIntParameter(sqlComm, "@SuffixID", SuffixID);
                AddCharParameter(sqlComm, "@Title", Title);
                AddCharParameter(sqlComm, "@FirstName", FirstName);
                AddCharParameter(sqlComm, "@MiddleName", MiddleName);
                AddCharParameter(sqlComm, "@LastName", LastName);
                AddCharParameter(sqlComm, "@Suffix", Suffix);
                AddCharParameter(sqlComm, "@Gender", Gender);
                AddCharParameter(sqlComm, "@FormalSalutation", FormalSalutation);
                AddCharParameter(sqlComm, "@InformalSalutation", InformalSalutation);
                AddCharParameter(sqlComm, "@FileAs", FileAs);
                AddIntParameter(sqlComm, "@ParentID", ParentID);
                AddCharParameter(sqlComm, "@OtherRef", OtherRef.Trim());
                AddIntParameter(sqlComm, "@AddrID1", AddrID1);
                AddIntParameter(sqlComm, "@AddrID2", AddrID2);
                AddIntParameter(sqlComm, "@AddrID3", AddrID3);
                AddIntParameter(sqlComm, "@AddrID4", AddrID4);
                AddIntParameter(sqlComm, "@AddrID5", AddrID5);
                AddIntParameter(sqlComm, "@AddrID6", AddrID6);
                AddCharParameter(sqlComm, "@Phone1", Phone1);
                AddCharParameter(sqlComm, "@Phone2", Phone2);
                AddCharParameter(sqlComm, "@Mobile1", Mobile1);
                AddCharParameter(sqlComm, "@Mobile2", Mobile2);
                AddCharParameter(sqlComm, "@Fax", Fax);
                AddCharParameter(sqlComm, "@SkypeID", SkypeID);
                AddCharParameter(sqlComm, "@Email1", Email1);
                AddCharParameter(sqlComm, "@Email2", Email2);
                AddCharParameter(sqlComm, "@Web", Web);
                AddCharParameter(sqlComm, "@Other1", Other1);
                AddCharParameter(sqlComm, "@Other2", Other2);
                AddIntParameter(sqlComm, "@Contact1ID", Contact1ID);
                AddCharParameter(sqlComm, "@Contact1", Contact1);
                AddIntParameter(sqlComm, "@Contact1AddrID", Contact1AddrID);
                AddCharParameter(sqlComm, "@Position1", Position1);
                AddIntParameter(sqlComm, "@Contact2ID", Contact2ID);
                AddCharParameter(sqlComm, "@Contact2", Contact2);
                AddIntParameter(sqlComm, "@Contact2AddrID", Contact2AddrID);
                AddCharParameter(sqlComm, "@Position2", Position2);
                AddIntParameter(sqlComm, "@CampaignID", CampaignID);
                AddIntParameter(sqlComm, "@SourceID", ClientSourceID);
                AddIntParameter(sqlComm, "@RefByID", RefByID);
                AddIntParameter(sqlComm, "@OrgPartnerID", OrgPartnerID);
                AddDateParameter(sqlComm, "@TakeOnDate", TakeOnDate);
                AddIntParameter(sqlComm, "@BusinessTypeID", BusinessTypeID);
                AddDateParameter(sqlComm, "@YearEnd", YearEnd);
                AddCharParameter(sqlComm, "@YearEndDDMM", YearEndDayMonth);
                AddDateParameter(sqlComm, "@ARDate", ARDate);
                AddCharParameter(sqlComm, "@ARDateDDMM", ARDateDayMonth);
                AddIntParameter(sqlComm, "@NominalID", NominalID);
                AddIntParameter(sqlComm, "@VATID", VATID);
                AddCharParameter(sqlComm, "@VATCode", VATCode);
                AddDblParameter(sqlComm, "@VATRate", VATRate);
                AddCharParameter(sqlComm, "@VATNumber", VATNumber);
                AddIntParameter(sqlComm, "@CurrencyID", CurrencyID);
                AddIntParameter(sqlComm, "@CreditTermsID", CreditTermsID);
                AddIntParameter(sqlComm, "@SettlementDays", SettlementDays);
                AddDblParameter(sqlComm, "@SettlementDisc", SettlementDisc);
                AddIntParameter(sqlComm, "@WIPDiscID", WIPDiscID);
                AddDblParameter(sqlComm, "@GroupFeesLimit", GroupFeesLimit);
                AddDblParameter(sqlComm, "@FeesLimit", FeesLimit);
                AddNTextParameter(sqlComm, "@StatementMessage", StatementMessage);
                AddNTextParameter(sqlComm, "@StatementMessage1", StatementMessage1);
                AddNTextParameter(sqlComm, "@StatementMessage2", StatementMessage2);
                AddNTextParameter(sqlComm, "@StatementMessage3", StatementMessage3);
                AddNTextParameter(sqlComm, "@StatementMessage4", StatementMessage4);
                AddNTextParameter(sqlComm, "@StatementMessage5", StatementMessage5);
                AddNTextParameter(sqlComm, "@StatementMessage6", StatementMessage6);
                AddNTextParameter(sqlComm, "@StatementMessage7", StatementMessage7);
                AddNTextParameter(sqlComm, "@StatementMessage8", StatementMessage8);
                AddNTextParameter(sqlComm, "@StatementMessage9", StatementMessage9);
                AddNTextParameter(sqlComm, "@StatementMessage10", StatementMessage10);
                AddNTextParameter(sqlComm, "@StatementMessage11", StatementMessage11);
                AddNTextParameter(sqlComm, "@StatementMessage12", StatementMessage12);
                // BIC and IBAN are written only when the row is created; the update statement has
                // no columns for them.
                AddNTextParameter(sqlComm, "@BIC", BICNo);
                AddNTextParameter(sqlComm, "@IBAN", IBANNo);
                AddDblParameter(sqlComm, "@FeesBudget", FeesBudget);
                AddDateParameter(sqlComm, "@FeesBudgetDt", FeesBudgetDt);
                AddDblParameter(sqlComm, "@FeesProv", FeesProv);
                AddDateParameter(sqlComm, "@FeesProvDt", FeesProvDt);
                AddDblParameter(sqlComm, "@GroupWIPLimit", GroupWIPLimit);
                AddDblParameter(sqlComm, "@WIPLimit", WIPLimit);
                AddDblParameter(sqlComm, "@WIPBudget", WIPBudget);
                AddDateParameter(sqlComm, "@WIPBudgetDt", WIPBudgetDt);
                AddDblParameter(sqlComm, "@WIPProv", WIPProv);
                AddDateParameter(sqlComm, "@WIPProvDt", WIPProvDt);
                AddIntParameter(sqlComm, "@OfficeID", OfficeID);
                AddIntParameter(sqlComm, "@PartnerID", PartnerID);
                AddIntParameter(sqlComm, "@DeptID", DeptID);
                AddIntParameter(sqlComm, "@ManagerID", ManagerID);
                AddIntParameter(sqlComm, "@LeadStaffID", LeadStaffID);
                AddNTextParameter(sqlComm, "@Services", ServicesUsed);
                AddNTextParameter(sqlComm, "@ServicesDesc", ServicesUsedDesc);
                AddIntParameter(sqlComm, "@StatusID", StatusID);
                AddCharParameter(sqlComm, "@Reason", Reason);
                AddIntParameter(sqlComm, "@SetByID", SetByID);
                AddDateParameter(sqlComm, "@DateSet", DateSet);
                AddCharParameter(sqlComm, "@Password", Password);
                AddCharParameter(sqlComm, "@SendMail", SendMail);
                AddCharParameter(sqlComm, "@Sync_iPhone", SynciPhone);
                AddIntParameter(sqlComm, "@MaritalStatusID", MaritalStatusID);
                AddDateParameter(sqlComm, "@DOB", DateOfBirth);
                AddCharParameter(sqlComm, "@SpouseName", SpouseName);
                AddDateParameter(sqlComm, "@SDOB", SpouseDateOfBirth);
                AddNTextParameter(sqlComm, "@Categories", Categories);
                AddNTextParameter(sqlComm, "@CategoriesDesc", CategoriesDesc);
                AddCharParameter(sqlComm, "@RegNo_NI_LLPRegNo_UTR", RegNumber.Trim());
                AddCharParameter(sqlComm, "@CTRef_UTR", CTNumberorUTRNumber.Trim());
                AddCharParameter(sqlComm, "@PayeRef", PayeReferenceNo.Trim());
                // Both balances are fixed at 0 for a new client, and the update statement never
                // touches these columns.
                AddDblParameter(sqlComm, "@FeesBalance", 0);
                AddDblParameter(sqlComm, "@WIPBalance", 0);
                AddCharParameter(sqlComm, "@PassportNumber", PassportNumber.Trim());
                // On a new row the creating user and the last-changing user are both UserID, so
                // the two columns match until the first update.
                AddIntParameter(sqlComm, "@CreatedBy", UserID);
                AddDateParameter(sqlComm, "@CreatedOn", CreatedOn);
                AddIntParameter(sqlComm, "@LastChangedBy", UserID);
                AddDateParameter(sqlComm, "@LastChangedOn", LastChangedOn);
                AddDateParameter(sqlComm, "IncorporationDate", IncorporationDate);
                AddIntParameter(sqlComm, "@CostCentreID", CostCentreID);
                AddCharParameter(sqlComm, "@ChargeInterest", ChargeInterest);
                // The INSERT's row count is not available from the reader; only the result set of
                // the SELECT is read.
                dr = sqlComm.ExecuteReader();
                // If the SELECT returns no row, ID keeps whatever value it had before the call,
                // and the method still returns true.
                if (dr.Read())
                {
                    // @@IDENTITY is returned as a numeric(38,0) value, which arrives as a decimal;
                    // Convert.ToInt32 turns it into an int, so a value of 42 becomes 42.
                    ID = Convert.ToInt32(dr["ID"]);
                }
                sqlComm.Parameters.Clear();
                // The reader is closed before Commit because SqlClient rejects a commit while a
                // data reader is still open on the same connection.
                dr.Close();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;

            }
            catch (SqlException e)
            {
                // The same failure path as the update: the message is kept in ErrorMsg, the
                // transaction is rolled back only while it is still live, and the connection is
                // closed.
                ErrorMsg = e.Message.ToString();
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
        /// Looks up the ID of the Client row whose RefID equals the argument and returns it, or 0
        /// when no row matches. The command uses sqlConn as it is, so the connection must already
        /// be open when this is called. The connection is closed afterwards, which ends whatever
        /// the caller had open on it.
        /// </summary>
        private int GetID(int intRefnID)
        {
            int intSupID = 0;
            strSQL = "SELECT ID from Client Where RefID = @RefID";
            sqlComm = new SqlCommand(strSQL, sqlConn);
            AddIntParameter(sqlComm, "@RefID", intRefnID);
            oReader = sqlComm.ExecuteReader();

            if (oReader.Read())
            {
                // The value goes through ToString and back to int. A NULL ID would become an empty
                // string, and Convert.ToInt32 on an empty string throws FormatException.
                intSupID = Convert.ToInt32(oReader["ID"].ToString());
            }
            oReader.Close();
            sqlConn.Close();

            sqlComm.Dispose();
            return intSupID;



        }

        /// <summary>
        /// Reports whether a Contact row with the given ID exists. It works on its own connection,
        /// built from sqlConn's connection string, so sqlConn and any transaction pending on it are
        /// left untouched. The shared sqlComm and strSQL fields are still overwritten.
        /// </summary>
        public bool IsContactExists(int ContactID)
        {
            int intContactID = 0;
            strSQL = "SELECT ID from Contact Where ID = @ID";
            SqlConnection sqlTempConn = new SqlConnection(sqlConn.ConnectionString);

            // A newly constructed SqlConnection is always Closed, so this check always opens it.
            if (sqlTempConn.State == System.Data.ConnectionState.Closed)
            {
                sqlTempConn.Open();
            }
            sqlComm = new SqlCommand(strSQL, sqlTempConn);

            AddIntParameter(sqlComm, "@ID", ContactID);
            SqlDataReader dr = null;
            dr = sqlComm.ExecuteReader();


            if (dr.Read())
            {
                intContactID = Convert.ToInt32(dr["ID"].ToString());
            }
            dr.Close();
            sqlTempConn.Close();
            sqlTempConn.Dispose();
            sqlComm.Dispose();
            // The answer depends on the ID read back being positive, not just on a row being
            // found. Asking for 0 or a negative ID returns false even if a row with that value
            // exists.
            if (intContactID > 0)
                return true;
            else
                return false;
        }
        #endregion

        #region Delete Data

        /// <summary>
        /// Deletes the client in ID together with its jobs, recurring jobs and contacts, and
        /// removes its name and addresses only when nothing else uses them. Returns false with
        /// ErrorMsg set when ID is 0, and false when IsClientDeletable refuses or its jobs cannot be deleted.
        /// </summary>
        public bool DeleteData()
        {
            // Only the value 0 is rejected here; a non-zero ID that matches no row carries on to
            // FetchData and the deletability checks.
            if (ID == 0)
            {
                ErrorMsg = "Client ID is Missing";
                return false;
            }
            else
            {
                //Fetch Data to be sure that the record still
                //exists before deleting, user may have been connected
                //to this at the time of fetching list, if 
                //user tries to delete the same record now
                //the fetch will bring any new changes made to it
                FetchData();

                // Nothing has been deleted yet at this point, so refusing here leaves the client
                // and all related rows unchanged.
                if (!IsClientDeletable(ID))
                    return false;
                else
                {
                    // All seven flags are worked out before any delete runs, so they reflect
                    // references as they stood while the client's jobs and contacts still existed.
                    bool blnAddr1Del, blnAddr2Del, blnAddr3Del, blnAddr4Del, blnAddr5Del, blnAddr6Del,
                            blnNameDel;

                    //Check if any of the addresses can be deleted
                    blnAddr1Del = IsAddressDeletable("Client", AddrID1);
                    // Each of the six address slots is checked on its own. If two slots hold the
                    // same address ID, that address is checked twice, and both flags are passed
                    // on.
                    blnAddr2Del = IsAddressDeletable("Client", AddrID2);
                    blnAddr3Del = IsAddressDeletable("Client", AddrID3);
                    blnAddr4Del = IsAddressDeletable("Client", AddrID4);
                    blnAddr5Del = IsAddressDeletable("Client", AddrID5);
                    blnAddr6Del = IsAddressDeletable("Client", AddrID6);

                    //Check if the name is deletable
                    blnNameDel = IsNameDeletable("Client", NameID);

                    // A failure in DeleteJobs stops everything that follows, including the
                    // recurring-job, contact and client deletes. The result of DeleteRecJobs is
                    // not checked, so a failure there does not stop the contacts and the client
                    // from being deleted.
                    if (!DeleteJobs())
                        return false;
                    DeleteRecJobs();

                    //Delete Contacts
                    DeleteContacts("Client", ID);

                    //Delete Client, Name and Addresses if they are unrelated
                    // The result is the client row's delete; the jobs and contacts removed above
                    // are not put back when it fails.
                    return DeleteClient(blnNameDel, blnAddr1Del, blnAddr2Del, blnAddr3Del, blnAddr4Del, blnAddr5Del, blnAddr6Del);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the ClientType column of the Client row with the given ID. It falls back to
        /// "Client" only when no row is found; a row whose ClientType is NULL gives an empty
        /// string, because DBNull.ToString returns "".
        /// </summary>
        private string GetClientProspectType(int iClientID)
        {
            string strClientOrProspect = "Client";

            strSQL = "SELECT ClientType from Client Where ID = @ID";
            sqlComm = new SqlCommand(strSQL, sqlConn);
            // The shared connection is closed first if it is open in any state, so the Open below
            // cannot throw for an already-open connection; this also ends anything another method
            // had running on sqlConn.
            if (sqlComm.Connection.State != System.Data.ConnectionState.Closed)
            {
                sqlComm.Connection.Close();
            }
            sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
            sqlComm.Parameters["@ID"].Value = iClientID;
            sqlComm.Connection.Open();
            oReader = sqlComm.ExecuteReader();
            if (oReader.Read())
            {
                strClientOrProspect = oReader["ClientType"].ToString();
            }
            oReader.Close();
            // The connection is closed again after the read, so callers get sqlConn back closed
            // whatever state it was in before.
            sqlComm.Connection.Close();
            sqlComm.Dispose();
            return strClientOrProspect;

        }


    }
}
