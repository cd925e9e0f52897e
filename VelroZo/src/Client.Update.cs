/*
 * Writes an in-memory client record back to its row in the Client table. Two UPDATE methods follow
 * the same steps: reset and open the shared sqlConn, start a transaction in the shared sqlTran,
 * build sqlComm with a parameterised UPDATE keyed on ID, bind each column from its property,
 * execute, commit and close. UpdateData rewrites the full column set. UpdateDataImport leaves the
 * name, reference, parent, address-link and bank columns as stored and rewrites the rest. Both
 * return a bool, and on a SqlException they put the message in ErrorMsg, roll back when a live
 * transaction exists, and return false. The connection, transaction and command are fields of the
 * partial class, so two calls on one instance at the same time would overwrite each other's state.
 */
namespace VelroZo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public partial class Client
    {

        /// <summary>
        /// Saves every editable column of this client in one transaction. It returns true once the
        /// commit has run, or false with ErrorMsg set when SQL Server raises an error. Only ID
        /// picks the row, so every other column is overwritten with whatever its property holds
        /// now. A caller that wants to keep a stored value must load it into the property before
        /// calling.
        /// </summary>
        public bool UpdateData()
        {
            // Only SqlException is caught below. Other exception types, such as a
            // NullReferenceException from a Trim on a null property, propagate to the caller.
            try
            {
                // SqlConnection.Open throws InvalidOperationException on a connection that is
                // already open, so a connection left open by an earlier call is closed first.
                // Closing it also ends any transaction still pending on it.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                // The transaction is kept in the sqlTran field so the catch block can reach it and
                // roll it back.
                sqlTran = sqlConn.BeginTransaction();
                // A new command is created on each call and stored in the shared sqlComm field,
                // replacing the one disposed at the end of the previous call.
                sqlComm = new SqlCommand();
                // SqlClient refuses to execute a command on a connection with a pending local
                // transaction unless the command carries that transaction, so this assignment must
                // precede ExecuteNonQuery.
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // Column names and placeholder names do not always match: PersonalName takes
                // @Name, ClientSourceID takes @SourceID, ServicesUsed takes @Services, DateOfBirth
                // takes @DOB and SpouseDateOfBirth takes @SDOB. Renaming either side means editing
                // this string and the matching Add call together. Every placeholder here needs a
                // parameter of the same name below, or the server rejects the statement with a
                // SqlException for an undeclared variable.
                sqlComm.CommandText = "UPDATE Client " + "Set RefID = @RefID, Code = @Code, NameID = @NameID, EntityTypeID = @EntityTypeID, " +
                                        "ClientType = @ClientType, PersonalName = @Name, TitleID = @TitleID, " +
                                        "SuffixID = @SuffixID, Title = @Title, FirstName = @FirstName, MiddleName = @MiddleName, " +
                                        "LastName = @LastName, Suffix = @Suffix, Gender = @Gender, " +
                                        "FormalSalutation = @FormalSalutation, InformalSalutation = @InformalSalutation, " +
                                        "FileAs = @FileAs, ParentID = @ParentID, OtherRef = @OtherRef, " +
                                        "AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3," +
                                        "AddrID4 = @AddrID4,AddrID5 = @AddrID5,AddrID6 = @AddrID6, Phone1 = @Phone1, Phone2 = @Phone2, " +
                                        "Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, SkypeID=@SkypeID, " +
                                        "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2, " +
                                        "Contact1ID = @Contact1ID, Contact1 = @Contact1, Contact1AddrID = @Contact1AddrID, Position1 = @Position1, " +
                                        "Contact2ID = @Contact2ID, Contact2 = @Contact2, Contact2AddrID = @Contact2AddrID, " +
                                        "Position2 = @Position2, CampaignID = @CampaignID, ClientSourceID = @SourceID , RefByID = @RefByID, " +
                                        "OrgPartnerID  = @OrgPartnerID, TakeOnDate = @TakeOnDate, BusinessTypeID = @BusinessTypeID, " +
                                        "YearEnd	= @YearEnd, YearEndDDMM = @YearEndDDMM, ARDate = @ARDate, ARDateDDMM = @ARDateDDMM, " +
                                        "NominalID = @NominalID, VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, VATNumber = @VATNumber, " +
                                        "CurrencyID = @CurrencyID, CreditTermsID = @CreditTermsID, SettlementDays = @SettlementDays, " +
                                        "SettlementDisc = @SettlementDisc, WIPDiscID = @WIPDiscID, GroupFeesLimit = @GroupFeesLimit, " +
                                        "FeesLimit = @FeesLimit,StatementMessage=@StatementMessage,StatementMessage1=@StatementMessage1, " +
                                        "StatementMessage2 = @StatementMessage2, StatementMessage3 = @StatementMessage3, " +
                                        "StatementMessage4 = @StatementMessage4, StatementMessage5 = @StatementMessage5," +
                                        "StatementMessage6 = @StatementMessage6,StatementMessage7=@StatementMessage7, " +
                                        "StatementMessage8 = @StatementMessage8, StatementMessage9 = @StatementMessage9, " +
                                        "StatementMessage10 = @StatementMessage10, StatementMessage11 = @StatementMessage11," +
                                        "StatementMessage12=@StatementMessage12, FeesBudget = @FeesBudget, FeesBudgetDt = @FeesBudgetDt, " +
                                        "FeesProv = @FeesProv, FeesProvDt = @FeesProvDt, GroupWIPLimit = @GroupWIPLimit, " +
                                        "WIPLimit = @WIPLimit, WIPBudget = @WIPBudget, " +
                                        "WIPBudgetDt = @WIPBudgetDt, WIPProv = @WIPProv, WIPProvDt = @WIPProvDt, BIC = @BIC, IBAN = @IBAN, OfficeID = @OfficeID, PartnerID = @PartnerID, DeptID = @DeptID, " +
                                        "ManagerID	= @ManagerID, LeadStaffID = @LeadStaffID, " +
                                        "ServicesUsed = @Services, ServicesUsedDesc = @ServicesDesc,StatusID = @StatusID, " +
                                        "Reason	= @Reason, SetByID = @SetByID, DateSet = @DateSet, Password = @Password, " +
                                        "SendMail = @SendMail,Sync_iPhone=@Sync_iPhone, MaritalStatusID = @MaritalStatusID, DateOfBirth = @DOB, SpouseName = @SpouseName," +
                                        "SpouseDateOfBirth = @SDOB, Categories = @Categories, CategoriesDesc = @CategoriesDesc, RegNo_NI_LLPRegNo_UTR=@RegNo_NI_LLPRegNo_UTR, CTRef_UTR=@CTRef_UTR, " +
                                        "PayeRef=@PayeRef,PassportNumber=@PassportNumber, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn," +
                                        "CostCentreID = @CostCentreID,ChargeInterest=@ChargeInterest " +
                                        "Where ID = @ID";

                // Parameters are matched to placeholders by name, not by position, so these calls
                // need not follow the SET list. For example, @BIC and @IBAN are added right after
                // the statement messages although they sit later in the SQL text. @ID feeds only
                // the WHERE clause and decides which row changes.
                this.AddIntParameter(sqlComm, "@ID", this.ID);
                this.AddIntParameter(sqlComm, "@RefID", this.RefID);
                // Code is trimmed before binding, so " AB12 " is stored as "AB12". Trim needs a
                // non-null string here.
                this.AddCharParameter(sqlComm, "@Code", this.Code.Trim());
                this.AddIntParameter(sqlComm, "@NameID", this.NameID);
                this.AddIntParameter(sqlComm, "@EntityTypeID", this.EntityTypeID);
                this.AddCharParameter(sqlComm, "@ClientType", this.ClientType);
                this.AddCharParameter(sqlComm, "@Name", this.PersonalName);
                this.AddIntParameter(sqlComm, "@TitleID", this.TitleID);
                this.AddIntParameter(sqlComm, "@SuffixID", this.SuffixID);
                this.AddCharParameter(sqlComm, "@Title", this.Title);
                this.AddCharParameter(sqlComm, "@FirstName", this.FirstName);
                this.AddCharParameter(sqlComm, "@MiddleName", this.MiddleName);
                this.AddCharParameter(sqlComm, "@LastName", this.LastName);
                this.AddCharParameter(sqlComm, "@Suffix", this.Suffix);
                this.AddCharParameter(sqlComm, "@Gender", this.Gender);
                this.AddCharParameter(sqlComm, "@FormalSalutation", this.FormalSalutation);
                this.AddCharParameter(sqlComm, "@InformalSalutation", this.InformalSalutation);
                this.AddCharParameter(sqlComm, "@FileAs", this.FileAs);
                this.AddIntParameter(sqlComm, "@ParentID", this.ParentID);
                this.AddCharParameter(sqlComm, "@OtherRef", this.OtherRef);
                this.AddIntParameter(sqlComm, "@AddrID1", this.AddrID1);
                this.AddIntParameter(sqlComm, "@AddrID2", this.AddrID2);
                this.AddIntParameter(sqlComm, "@AddrID3", this.AddrID3);
                this.AddIntParameter(sqlComm, "@AddrID4", this.AddrID4);
                this.AddIntParameter(sqlComm, "@AddrID5", this.AddrID5);
                this.AddIntParameter(sqlComm, "@AddrID6", this.AddrID6);
                this.AddCharParameter(sqlComm, "@Phone1", this.Phone1);
                this.AddCharParameter(sqlComm, "@Phone2", this.Phone2);
                this.AddCharParameter(sqlComm, "@Mobile1", this.Mobile1);
                this.AddCharParameter(sqlComm, "@Mobile2", this.Mobile2);
                this.AddCharParameter(sqlComm, "@Fax", this.Fax);
                this.AddCharParameter(sqlComm, "@SkypeID", this.SkypeID);
                this.AddCharParameter(sqlComm, "@Email1", this.Email1);
                this.AddCharParameter(sqlComm, "@Email2", this.Email2);
                this.AddCharParameter(sqlComm, "@Web", this.Web);
                this.AddCharParameter(sqlComm, "@Other1", this.Other1);
                this.AddCharParameter(sqlComm, "@Other2", this.Other2);
                this.AddIntParameter(sqlComm, "@Contact1ID", this.Contact1ID);
                this.AddCharParameter(sqlComm, "@Contact1", this.Contact1);
                this.AddIntParameter(sqlComm, "@Contact1AddrID", this.Contact1AddrID);
                this.AddCharParameter(sqlComm, "@Position1", this.Position1);
                this.AddIntParameter(sqlComm, "@Contact2ID", this.Contact2ID);
                this.AddCharParameter(sqlComm, "@Contact2", this.Contact2);
                this.AddIntParameter(sqlComm, "@Contact2AddrID", this.Contact2AddrID);
                this.AddCharParameter(sqlComm, "@Position2", this.Position2);
                this.AddIntParameter(sqlComm, "@CampaignID", this.CampaignID);
                this.AddIntParameter(sqlComm, "@SourceID", this.ClientSourceID);
                this.AddIntParameter(sqlComm, "@RefByID", this.RefByID);
                this.AddIntParameter(sqlComm, "@OrgPartnerID", this.OrgPartnerID);
                this.AddDateParameter(sqlComm, "@TakeOnDate", this.TakeOnDate);
                this.AddIntParameter(sqlComm, "@BusinessTypeID", this.BusinessTypeID);
                // YearEnd and ARDate go in as dates, while the separate DDMM columns take the
                // YearEndDayMonth and ARDateDayMonth strings. Nothing here derives one from the
                // other, so each is stored exactly as its own property holds it.
                this.AddDateParameter(sqlComm, "@YearEnd", this.YearEnd);
                this.AddCharParameter(sqlComm, "@YearEndDDMM", this.YearEndDayMonth);
                this.AddDateParameter(sqlComm, "@ARDate", this.ARDate);
                this.AddCharParameter(sqlComm, "@ARDateDDMM", this.ARDateDayMonth);
                this.AddIntParameter(sqlComm, "@NominalID", this.NominalID);
                this.AddIntParameter(sqlComm, "@VATID", this.VATID);
                this.AddCharParameter(sqlComm, "@VATCode", this.VATCode);
                // The VAT ID, code, rate and number come from four independent properties. The
                // rate, the settlement discount and the limit, budget and provision amounts all
                // bind through AddDblParameter; none is computed here.
                this.AddDblParameter(sqlComm, "@VATRate", this.VATRate);
                this.AddCharParameter(sqlComm, "@VATNumber", this.VATNumber);
                this.AddIntParameter(sqlComm, "@CurrencyID", this.CurrencyID);
                this.AddIntParameter(sqlComm, "@CreditTermsID", this.CreditTermsID);
                this.AddIntParameter(sqlComm, "@SettlementDays", this.SettlementDays);
                this.AddDblParameter(sqlComm, "@SettlementDisc", this.SettlementDisc);
                this.AddIntParameter(sqlComm, "@WIPDiscID", this.WIPDiscID);
                this.AddDblParameter(sqlComm, "@GroupFeesLimit", this.GroupFeesLimit);
                this.AddDblParameter(sqlComm, "@FeesLimit", this.FeesLimit);
                // The thirteen statement message fields, StatementMessage and StatementMessage1 to
                // StatementMessage12, all bind as NText parameters in the same order as the SQL
                // text.
                this.AddNTextParameter(sqlComm, "@StatementMessage", this.StatementMessage);
                this.AddNTextParameter(sqlComm, "@StatementMessage1", this.StatementMessage1);
                this.AddNTextParameter(sqlComm, "@StatementMessage2", this.StatementMessage2);
                this.AddNTextParameter(sqlComm, "@StatementMessage3", this.StatementMessage3);
                this.AddNTextParameter(sqlComm, "@StatementMessage4", this.StatementMessage4);
                this.AddNTextParameter(sqlComm, "@StatementMessage5", this.StatementMessage5);
                this.AddNTextParameter(sqlComm, "@StatementMessage6", this.StatementMessage6);
                this.AddNTextParameter(sqlComm, "@StatementMessage7", this.StatementMessage7);
                this.AddNTextParameter(sqlComm, "@StatementMessage8", this.StatementMessage8);
                this.AddNTextParameter(sqlComm, "@StatementMessage9", this.StatementMessage9);
                this.AddNTextParameter(sqlComm, "@StatementMessage10", this.StatementMessage10);
                this.AddNTextParameter(sqlComm, "@StatementMessage11", this.StatementMessage11);
                this.AddNTextParameter(sqlComm, "@StatementMessage12", this.StatementMessage12);
                // The BIC and IBAN columns take the BICNo and IBANNo properties. These two columns
                // are written only by this full update, not by UpdateDataImport.
                this.AddNTextParameter(sqlComm, "@BIC", this.BICNo);
                this.AddNTextParameter(sqlComm, "@IBAN", this.IBANNo);
                this.AddDblParameter(sqlComm, "@FeesBudget", this.FeesBudget);
                this.AddDateParameter(sqlComm, "@FeesBudgetDt", this.FeesBudgetDt);
                this.AddDblParameter(sqlComm, "@FeesProv", this.FeesProv);
                this.AddDateParameter(sqlComm, "@FeesProvDt", this.FeesProvDt);
                this.AddDblParameter(sqlComm, "@GroupWIPLimit", this.GroupWIPLimit);
                this.AddDblParameter(sqlComm, "@WIPLimit", this.WIPLimit);
                this.AddDblParameter(sqlComm, "@WIPBudget", this.WIPBudget);
                this.AddDateParameter(sqlComm, "@WIPBudgetDt", this.WIPBudgetDt);
                this.AddDblParameter(sqlComm, "@WIPProv", this.WIPProv);
                this.AddDateParameter(sqlComm, "@WIPProvDt", this.WIPProvDt);
                this.AddIntParameter(sqlComm, "@OfficeID", this.OfficeID);
                this.AddIntParameter(sqlComm, "@PartnerID", this.PartnerID);
                this.AddIntParameter(sqlComm, "@DeptID", this.DeptID);
                this.AddIntParameter(sqlComm, "@ManagerID", this.ManagerID);
                this.AddIntParameter(sqlComm, "@LeadStaffID", this.LeadStaffID);
                // ServicesUsed and Categories and their Desc companions each come from two
                // separate properties. This method does not build a description from its list, so
                // the caller keeps each pair in step.
                this.AddNTextParameter(sqlComm, "@Services", this.ServicesUsed);
                this.AddNTextParameter(sqlComm, "@ServicesDesc", this.ServicesUsedDesc);
                this.AddIntParameter(sqlComm, "@StatusID", this.StatusID);
                this.AddCharParameter(sqlComm, "@Reason", this.Reason);
                this.AddIntParameter(sqlComm, "@SetByID", this.SetByID);
                this.AddDateParameter(sqlComm, "@DateSet", this.DateSet);
                this.AddCharParameter(sqlComm, "@Password", this.Password);
                this.AddCharParameter(sqlComm, "@SendMail", this.SendMail);
                this.AddCharParameter(sqlComm, "@Sync_iPhone", this.SynciPhone);
                this.AddIntParameter(sqlComm, "@MaritalStatusID", this.MaritalStatusID);
                this.AddDateParameter(sqlComm, "@DOB", this.DateOfBirth);
                this.AddCharParameter(sqlComm, "@SpouseName", this.SpouseName);
                this.AddDateParameter(sqlComm, "@SDOB", this.SpouseDateOfBirth);
                this.AddNTextParameter(sqlComm, "@Categories", this.Categories);
                // The three registration reference columns are filled from ref1, ref2 and ref3 and
                // each is trimmed, so all three must hold non-null strings when the update runs.
                this.AddCharParameter(sqlComm, "@RegNo_NI_LLPRegNo_UTR", ref1.Trim());
                this.AddCharParameter(sqlComm, "@CTRef_UTR", ref2.Trim());
                this.AddCharParameter(sqlComm, "@PayeRef", ref3.Trim());
                // Besides Code and the three references, PassportNumber is the only trimmed value.
                // All other text fields are bound as given, trailing spaces included.
                this.AddCharParameter(sqlComm, "@PassportNumber", this.PassportNumber.Trim());
                this.AddNTextParameter(sqlComm, "@CategoriesDesc", this.CategoriesDesc);
                // LastChangedBy is filled from UserID. LastChangedOn comes from its own property
                // and is not stamped here, so the caller sets the change time before calling.
                this.AddIntParameter(sqlComm, "@LastChangedBy", this.UserID);
                this.AddDateParameter(sqlComm, "@LastChangedOn", this.LastChangedOn);
                this.AddIntParameter(sqlComm, "@CostCentreID", this.CostCentreID);
                this.AddCharParameter(sqlComm, "@ChargeInterest", this.ChargeInterest);

                // The affected-row count from ExecuteNonQuery is not checked. An ID with no
                // matching row updates nothing, raises no error, and the method still commits and
                // returns true.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                // Commit must come before Close, because closing a connection with a pending
                // transaction rolls that transaction back and the update would be lost.
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                // Only the message text is kept in ErrorMsg. The error number and the exception
                // object are dropped, and the caller sees just the false return.
                ErrorMsg = e.Message.ToString();
                // sqlTran can hold a stale object: if Open or BeginTransaction failed, the field
                // still holds the previous call's transaction, whose Connection is null after its
                // commit or rollback. Checking Connection skips Rollback in that case, because
                // rolling back a finished transaction throws InvalidOperationException from inside
                // this catch block.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                // sqlComm is null only before the first call on this instance. On later calls it
                // may be the previous, already disposed command, and a second Dispose on a command
                // is allowed.
                if (sqlComm != null) sqlComm.Dispose();
                // Close raises no error on a connection that is already closed, so this step runs
                // whether or not Open succeeded.
                sqlConn.Close();
                // No SqlException leaves this method; the caller must read ErrorMsg to learn the
                // cause of a false return.
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Rewrites the same client row as UpdateData but leaves these columns as already stored:
        /// RefID, Code, NameID, EntityTypeID, ClientType, the personal name with its title, suffix,
        /// gender, salutation and FileAs parts, ParentID, OtherRef, the six AddrID links, BIC and
        /// IBAN. Connection, transaction, error and return handling match UpdateData step for step,
        /// so keeping the two paths alike means editing both.
        /// </summary>
        public bool UpdateDataImport()
        {
            try
            {
                // As in UpdateData, the shared connection is closed first so that Open does not
                // throw on one left open. The whole update then runs inside a fresh transaction.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // Only columns listed in this SET clause change. An omitted column keeps its
                // stored value even when the matching property on this object differs. Adding a
                // field to the import therefore means adding it both here and in the parameter
                // list below.
                sqlComm.CommandText = "UPDATE Client " + "Set Phone1 = @Phone1, Phone2 = @Phone2, " +
                "Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, SkypeID=@SkypeID, " +
                "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2,Contact1ID = @Contact1ID, " +
                "Contact1 = @Contact1, Contact1AddrID = @Contact1AddrID, Position1 = @Position1, " +
                "Contact2ID = @Contact2ID, Contact2 = @Contact2, Contact2AddrID = @Contact2AddrID, " +
                "Position2 = @Position2, CampaignID = @CampaignID,ClientSourceID = @SourceID , RefByID = @RefByID," +
                "OrgPartnerID  = @OrgPartnerID, TakeOnDate = @TakeOnDate, " +
                "BusinessTypeID = @BusinessTypeID, YearEnd	= @YearEnd, YearEndDDMM = @YearEndDDMM, " +
                "ARDate = @ARDate, ARDateDDMM = @ARDateDDMM, NominalID = @NominalID, " +
                "VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, VATNumber = @VATNumber, CurrencyID = @CurrencyID, " +
                "CreditTermsID = @CreditTermsID, SettlementDays = @SettlementDays, " +
                "SettlementDisc = @SettlementDisc, WIPDiscID = @WIPDiscID, " +
                "GroupFeesLimit = @GroupFeesLimit, FeesLimit = @FeesLimit,StatementMessage=@StatementMessage," +
                "StatementMessage1=@StatementMessage1, StatementMessage2 = @StatementMessage2, " +
                "StatementMessage3 = @StatementMessage3, StatementMessage4 = @StatementMessage4, StatementMessage5 = @StatementMessage5," +
                "StatementMessage6 = @StatementMessage6,StatementMessage7=@StatementMessage7, " +
                "StatementMessage8 = @StatementMessage8, StatementMessage9 = @StatementMessage9, " +
                "StatementMessage10 = @StatementMessage10, StatementMessage11 = @StatementMessage11,StatementMessage12=@StatementMessage12," +
                "FeesBudget = @FeesBudget, FeesBudgetDt = @FeesBudgetDt, " +
                "FeesProv = @FeesProv, FeesProvDt = @FeesProvDt, GroupWIPLimit = @GroupWIPLimit, " +
                "WIPLimit = @WIPLimit, WIPBudget = @WIPBudget, " +
                "WIPBudgetDt = @WIPBudgetDt, WIPProv = @WIPProv, WIPProvDt = @WIPProvDt, OfficeID = @OfficeID, " +
                "PartnerID = @PartnerID, DeptID = @DeptID, " +
                "ManagerID	= @ManagerID, LeadStaffID = @LeadStaffID, " +
                "ServicesUsed = @Services, ServicesUsedDesc = @ServicesDesc,StatusID = @StatusID, " +
                "Reason	= @Reason, SetByID = @SetByID, DateSet = @DateSet, Password = @Password, " +
                "SendMail = @SendMail,Sync_iPhone=@Sync_iPhone, MaritalStatusID = @MaritalStatusID, DateOfBirth = @DOB, SpouseName = @SpouseName," +
                "SpouseDateOfBirth = @SDOB, Categories = @Categories, CategoriesDesc = @CategoriesDesc, RegNo_NI_LLPRegNo_UTR=@RegNo_NI_LLPRegNo_UTR, " +
                "CTRef_UTR=@CTRef_UTR, PayeRef=@PayeRef,PassportNumber=@PassportNumber, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn," +
                "CostCentreID = @CostCentreID,ChargeInterest=@ChargeInterest Where ID = @ID";

                // This list has no @RefID, @Code, @Name, address or bank parameters, matching the
                // SQL text. An extra parameter that the text never uses raises no error, but
                // leaving out one the text does use makes the server reject the statement.
                this.AddIntParameter(sqlComm, "@ID", this.ID);
                this.AddCharParameter(sqlComm, "@Phone1", this.Phone1);
                this.AddCharParameter(sqlComm, "@Phone2", this.Phone2);
                this.AddCharParameter(sqlComm, "@Mobile1", this.Mobile1);
                this.AddCharParameter(sqlComm, "@Mobile2", this.Mobile2);
                this.AddCharParameter(sqlComm, "@Fax", this.Fax);
                this.AddCharParameter(sqlComm, "@SkypeID", this.SkypeID);
                this.AddCharParameter(sqlComm, "@Email1", this.Email1);
                this.AddCharParameter(sqlComm, "@Email2", this.Email2);
                this.AddCharParameter(sqlComm, "@Web", this.Web);
                this.AddCharParameter(sqlComm, "@Other1", this.Other1);
                this.AddCharParameter(sqlComm, "@Other2", this.Other2);
                this.AddIntParameter(sqlComm, "@Contact1ID", this.Contact1ID);
                this.AddCharParameter(sqlComm, "@Contact1", this.Contact1);
                this.AddIntParameter(sqlComm, "@Contact1AddrID", this.Contact1AddrID);
                this.AddCharParameter(sqlComm, "@Position1", this.Position1);
                this.AddIntParameter(sqlComm, "@Contact2ID", this.Contact2ID);
                this.AddCharParameter(sqlComm, "@Contact2", this.Contact2);
                this.AddIntParameter(sqlComm, "@Contact2AddrID", this.Contact2AddrID);
                this.AddCharParameter(sqlComm, "@Position2", this.Position2);
                this.AddIntParameter(sqlComm, "@CampaignID", this.CampaignID);
                this.AddIntParameter(sqlComm, "@SourceID", this.ClientSourceID);
                this.AddIntParameter(sqlComm, "@RefByID", this.RefByID);
                this.AddIntParameter(sqlComm, "@OrgPartnerID", this.OrgPartnerID);
                this.AddDateParameter(sqlComm, "@TakeOnDate", this.TakeOnDate);
                this.AddIntParameter(sqlComm, "@BusinessTypeID", this.BusinessTypeID);
                this.AddDateParameter(sqlComm, "@YearEnd", this.YearEnd);
                this.AddCharParameter(sqlComm, "@YearEndDDMM", this.YearEndDayMonth);
                this.AddDateParameter(sqlComm, "@ARDate", this.ARDate);
                this.AddCharParameter(sqlComm, "@ARDateDDMM", this.ARDateDayMonth);
                this.AddIntParameter(sqlComm, "@NominalID", this.NominalID);
                this.AddIntParameter(sqlComm, "@VATID", this.VATID);
                this.AddCharParameter(sqlComm, "@VATCode", this.VATCode);
                this.AddDblParameter(sqlComm, "@VATRate", this.VATRate);
                this.AddCharParameter(sqlComm, "@VATNumber", this.VATNumber);
                this.AddIntParameter(sqlComm, "@CurrencyID", this.CurrencyID);
                this.AddIntParameter(sqlComm, "@CreditTermsID", this.CreditTermsID);
                this.AddIntParameter(sqlComm, "@SettlementDays", this.SettlementDays);
                this.AddDblParameter(sqlComm, "@SettlementDisc", this.SettlementDisc);
                this.AddIntParameter(sqlComm, "@WIPDiscID", this.WIPDiscID);
                this.AddDblParameter(sqlComm, "@GroupFeesLimit", this.GroupFeesLimit);
                this.AddDblParameter(sqlComm, "@FeesLimit", this.FeesLimit);
                this.AddNTextParameter(sqlComm, "@StatementMessage", this.StatementMessage);
                this.AddNTextParameter(sqlComm, "@StatementMessage1", this.StatementMessage1);
                this.AddNTextParameter(sqlComm, "@StatementMessage2", this.StatementMessage2);
                this.AddNTextParameter(sqlComm, "@StatementMessage3", this.StatementMessage3);
                this.AddNTextParameter(sqlComm, "@StatementMessage4", this.StatementMessage4);
                this.AddNTextParameter(sqlComm, "@StatementMessage5", this.StatementMessage5);
                this.AddNTextParameter(sqlComm, "@StatementMessage6", this.StatementMessage6);
                this.AddNTextParameter(sqlComm, "@StatementMessage7", this.StatementMessage7);
                this.AddNTextParameter(sqlComm, "@StatementMessage8", this.StatementMessage8);
                this.AddNTextParameter(sqlComm, "@StatementMessage9", this.StatementMessage9);
                this.AddNTextParameter(sqlComm, "@StatementMessage10", this.StatementMessage10);
                this.AddNTextParameter(sqlComm, "@StatementMessage11", this.StatementMessage11);
                this.AddNTextParameter(sqlComm, "@StatementMessage12", this.StatementMessage12);
                this.AddDblParameter(sqlComm, "@FeesBudget", this.FeesBudget);
                this.AddDateParameter(sqlComm, "@FeesBudgetDt", this.FeesBudgetDt);
                this.AddDblParameter(sqlComm, "@FeesProv", this.FeesProv);
                this.AddDateParameter(sqlComm, "@FeesProvDt", this.FeesProvDt);
                this.AddDblParameter(sqlComm, "@GroupWIPLimit", this.GroupWIPLimit);
                this.AddDblParameter(sqlComm, "@WIPLimit", this.WIPLimit);
                this.AddDblParameter(sqlComm, "@WIPBudget", this.WIPBudget);
                this.AddDateParameter(sqlComm, "@WIPBudgetDt", this.WIPBudgetDt);
                this.AddDblParameter(sqlComm, "@WIPProv", this.WIPProv);
                this.AddDateParameter(sqlComm, "@WIPProvDt", this.WIPProvDt);
                this.AddIntParameter(sqlComm, "@OfficeID", this.OfficeID);
                this.AddIntParameter(sqlComm, "@PartnerID", this.PartnerID);
                this.AddIntParameter(sqlComm, "@DeptID", this.DeptID);
                this.AddIntParameter(sqlComm, "@ManagerID", this.ManagerID);
                this.AddIntParameter(sqlComm, "@LeadStaffID", this.LeadStaffID);
                this.AddNTextParameter(sqlComm, "@Services", this.ServicesUsed);
                this.AddNTextParameter(sqlComm, "@ServicesDesc", this.ServicesUsedDesc);
                this.AddIntParameter(sqlComm, "@StatusID", this.StatusID);
                this.AddCharParameter(sqlComm, "@Reason", this.Reason);
                this.AddIntParameter(sqlComm, "@SetByID", this.SetByID);
                this.AddDateParameter(sqlComm, "@DateSet", this.DateSet);
                this.AddCharParameter(sqlComm, "@Password", this.Password);
                this.AddCharParameter(sqlComm, "@SendMail", this.SendMail);
                this.AddCharParameter(sqlComm, "@Sync_iPhone", this.SynciPhone);
                this.AddIntParameter(sqlComm, "@MaritalStatusID", this.MaritalStatusID);
                this.AddDateParameter(sqlComm, "@DOB", this.DateOfBirth);
                this.AddCharParameter(sqlComm, "@SpouseName", this.SpouseName);
                this.AddDateParameter(sqlComm, "@SDOB", this.SpouseDateOfBirth);
                this.AddNTextParameter(sqlComm, "@Categories", this.Categories);
                // Trimming is the same as in the full update: the three references and
                // PassportNumber must be non-null here too, or Trim throws before anything runs.
                this.AddCharParameter(sqlComm, "@RegNo_NI_LLPRegNo_UTR", ref1.Trim());
                this.AddCharParameter(sqlComm, "@CTRef_UTR", ref2.Trim());
                this.AddCharParameter(sqlComm, "@PayeRef", ref3.Trim());
                this.AddCharParameter(sqlComm, "@PassportNumber", this.PassportNumber.Trim());
                this.AddNTextParameter(sqlComm, "@CategoriesDesc", this.CategoriesDesc);
                // LastChangedBy again comes from UserID, so an import records UserID as the editor
                // in the same way as a full update.
                this.AddIntParameter(sqlComm, "@LastChangedBy", this.UserID);
                this.AddDateParameter(sqlComm, "@LastChangedOn", this.LastChangedOn);
                this.AddIntParameter(sqlComm, "@CostCentreID", this.CostCentreID);
                this.AddCharParameter(sqlComm, "@ChargeInterest", this.ChargeInterest);

                // As with UpdateData, zero matching rows still leads to a commit and a true
                // return.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                // Commit precedes Close so that closing the connection does not roll back the
                // pending transaction.
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                // Neither update method clears ErrorMsg on success, so after a true return it may
                // still hold the text of an earlier failed call.
                ErrorMsg = e.Message.ToString();
                // The Connection check skips Rollback when sqlTran is a finished transaction left
                // from an earlier call. That happens when Open or BeginTransaction fails before a
                // new transaction is assigned.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                // A false return here means the same as in UpdateData: the cause is in ErrorMsg
                // and no exception reaches the caller.
                return false;
            }
            finally
            {
            }
        }
    }
}
