#pragma warning disable 1591

namespace Garrirel.Integration.Common.Xps.DataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PracticeDataSet : global::System.Data.DataSet {
        /// <summary>
        /// Each table field stays null until InitVars finds a table of the matching name in the
        /// base Tables collection.
        /// </summary>
        private ActivityParentUndertakingDataTable tableActivityParentUndertaking;

        private CompanyMemberDataTable tableCompanyMember;

        private MemberDataTable tableMember;

        private ShareHoldingDataTable tableShareHolding;

        private CompanyGuarantorDataTable tableCompanyGuarantor;

        private CompanyShareClassDataTable tableCompanyShareClass;

        private CompanyShareCapitalDataTable tableCompanyShareCapital;

        private BranchDataTable tableBranch;

        private PostalContactDataTable tablePostalContact;

        private AddressLineDataTable tableAddressLine;

        private EmailContactDataTable tableEmailContact;

        private URIContactDataTable tableURIContact;

        private TelephoneContactDataTable tableTelephoneContact;

        private CompanyDataTable tableCompany;

        private FinancialInstitutionDataTable tableFinancialInstitution;

        private UnincorporatedPartnershipDataTable tableUnincorporatedPartnership;

        private TradeDataTable tableTrade;

        private ActivityContactDataTable tableActivityContact;

        private SoleTradeDataTable tableSoleTrade;

        private PersonDataTable tablePerson;

        private PersonContactDataTable tablePersonContact;

        private InterPersonRelationshipDataTable tableInterPersonRelationship;

        private GeneralPartnerDataTable tableGeneralPartner;

        private UnincorporatedPartnershipIsPartnerDataTable tableUnincorporatedPartnershipIsPartner;

        private CompanyOfficerDataTable tableCompanyOfficer;

        private AdvisorDataTable tableAdvisor;

        private GarrirelAccountingPeriodDataTable tableGarrirelAccountingPeriod;

        private BankAccountDataTable tableBankAccount;

        /// <summary>
        /// Relation fields follow the same pattern: each is set by a name lookup in InitVars and
        /// stays null if that name is absent.
        /// </summary>
        private global::System.Data.DataRelation relationCompanyMember_Member;

        private global::System.Data.DataRelation relationCompanyMember_ShareHolding;

        private global::System.Data.DataRelation relationPostalContact_AddressLine;

        private global::System.Data.DataRelation relationGeneralPartner_UnincorporatedPartnershipIsPartner;

        private global::System.Data.DataRelation relationTrade_GarrirelAccountingPeriod;

        private global::System.Data.DataRelation relationCompany_Contact;

        private global::System.Data.DataRelation relationCompany_Trade;

        private global::System.Data.DataRelation relationCompany_BankAccount;

        private global::System.Data.DataRelation relationCompany_ParentOwner;

        private global::System.Data.DataRelation relationCompany_ParentUndertaking;

        private global::System.Data.DataRelation relationCompany_Advisor;

        private global::System.Data.DataRelation relationCompany_Branch;

        private global::System.Data.DataRelation relationCompany_Officer;

        private global::System.Data.DataRelation relationCompany_Officership;

        private global::System.Data.DataRelation relationCompany_Guarantee;

        private global::System.Data.DataRelation relationCompany_Guarantor;

        private global::System.Data.DataRelation relationCompany_Member;

        private global::System.Data.DataRelation relationCompany_Membership;

        private global::System.Data.DataRelation relationCompany_ShareCapital;

        private global::System.Data.DataRelation relationCompany_GeneralPartner;

        private global::System.Data.DataRelation relationFinancialInstitution_Contact;

        private global::System.Data.DataRelation relationFinancialInstitution_Trade;

        private global::System.Data.DataRelation relationFinancialInstitution_BankAccount;

        private global::System.Data.DataRelation relationFinancialInstitution_ParentOwner;

        private global::System.Data.DataRelation relationFinancialInstitution_ParentUndertaking;

        private global::System.Data.DataRelation relationFinancialInstitution_Advisor;

        private global::System.Data.DataRelation relationFinancialInstitution_Branch;

        private global::System.Data.DataRelation relationFinancialInstitution_Officer;

        private global::System.Data.DataRelation relationFinancialInstitution_Officership;

        private global::System.Data.DataRelation relationFinancialInstitution_Guarantee;

        private global::System.Data.DataRelation relationFinancialInstitution_Guarantor;

        private global::System.Data.DataRelation relationFinancialInstitution_Member;

        private global::System.Data.DataRelation relationFinancialInstitution_Membership;

        private global::System.Data.DataRelation relationFinancialInstitution_ShareCapital;

        private global::System.Data.DataRelation relationFinancialInstitution_GeneralPartner;

        private global::System.Data.DataRelation relationCompanyShareClass_CompanyMember;

        private global::System.Data.DataRelation relationCompanyShareClass_CompanyShareCapital;

        private global::System.Data.DataRelation relationBranchAddress_Branch;

        private global::System.Data.DataRelation relationSoleTrade_Contact;

        private global::System.Data.DataRelation relationSoleTrade_Trade;

        private global::System.Data.DataRelation relationSoleTrade_BankAccount;

        private global::System.Data.DataRelation relationSoleTrade_ParentUndertaking;

        private global::System.Data.DataRelation relationSoleTrade_Advisor;

        private global::System.Data.DataRelation relationSoleTrade_Branch;

        private global::System.Data.DataRelation relationUnincorporatedPartnership_Contact;

        private global::System.Data.DataRelation relationUnincorporatedPartnership_Trade;

        private global::System.Data.DataRelation relationUnincorporatedPartnership_BankAccount;

        private global::System.Data.DataRelation relationUnincorporatedPartnership_ParentUndertaking;

        private global::System.Data.DataRelation relationUnincorporatedPartnership_Advisor;

        private global::System.Data.DataRelation relationUnincorporatedPartnership_Branch;

        private global::System.Data.DataRelation relationUnincorporatedPartnership_GeneralPartner;

        private global::System.Data.DataRelation relationPerson_GeneralPartner;

        private global::System.Data.DataRelation relationPerson_Proprietor;

        private global::System.Data.DataRelation relationPerson_ParentOwner;

        private global::System.Data.DataRelation relationPerson_Officership;

        private global::System.Data.DataRelation relationPerson_Guarantor;

        private global::System.Data.DataRelation relationPerson_BankAccount;

        private global::System.Data.DataRelation relationPerson_PersonContact;

        private global::System.Data.DataRelation relationPerson_ActivityContact;

        private global::System.Data.DataRelation relationPerson_Member;

        private global::System.Data.DataRelation relationActivityContact_Advisor;

        private global::System.Data.DataRelation relationPostalContact_PersonContact;

        private global::System.Data.DataRelation relationEmailContact_PersonContact;

        private global::System.Data.DataRelation relationTelephoneContact_PersonContact;

        private global::System.Data.DataRelation relationURIContact_PersonContact;

        private global::System.Data.DataRelation relationPostalContact_ActivityContact;

        private global::System.Data.DataRelation relationEmailContact_ActivityContact;

        private global::System.Data.DataRelation relationTelephoneContact_ActivityContact;

        private global::System.Data.DataRelation relationURIContact_ActivityContact;

        private global::System.Data.DataRelation relationParentPerson_InterPersonRelationship;

        private global::System.Data.DataRelation relationChildPerson_InterPersonRelationship;

        private global::System.Data.DataRelation relationPostalContact_Company;

        private global::System.Data.DataRelation relationPostalContact_FinancialInstitutions;

        private global::System.Data.DataRelation relationPostalContact_Trade;

        private global::System.Data.DataRelation relationFinancialInstitution_BankAccount2;

        private global::System.Data.DataRelation relationUnincorporatedPartnershipIsPartner_GeneralPartner;

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public ActivityParentUndertakingDataTable ActivityParentUndertaking {
            // Returns the cached field, not a fresh lookup. It reflects the Tables collection only
            // as of the last InitVars call, and is null if the table was absent.
            get {
                return this.tableActivityParentUndertaking;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public CompanyMemberDataTable CompanyMember {
            // Same caching rule as above: returns the field set by InitVars and may be null.
            get {
                return this.tableCompanyMember;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public MemberDataTable Member {
            get {
                return this.tableMember;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public ShareHoldingDataTable ShareHolding {
            get {
                return this.tableShareHolding;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public CompanyGuarantorDataTable CompanyGuarantor {
            get {
                return this.tableCompanyGuarantor;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public CompanyShareClassDataTable CompanyShareClass {
            get {
                return this.tableCompanyShareClass;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public CompanyShareCapitalDataTable CompanyShareCapital {
            get {
                return this.tableCompanyShareCapital;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public BranchDataTable Branch {
            get {
                return this.tableBranch;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public PostalContactDataTable PostalContact {
            // PostalContact is the parent of AddressLine, so an address's lines are child rows of
            // it rather than columns on it.
            get {
                return this.tablePostalContact;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public AddressLineDataTable AddressLine {
            get {
                return this.tableAddressLine;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public EmailContactDataTable EmailContact {
            get {
                return this.tableEmailContact;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public URIContactDataTable URIContact {
            get {
                return this.tableURIContact;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public TelephoneContactDataTable TelephoneContact {
            get {
                return this.tableTelephoneContact;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public CompanyDataTable Company {
            // Company is the parent of most relations in this set. If this returns null, rows in
            // the child tables cannot be navigated from a company.
            get {
                return this.tableCompany;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public FinancialInstitutionDataTable FinancialInstitution {
            // FinancialInstitution mirrors Company's relations, plus a second bank account
            // relation. The value is cached by InitVars and may be null.
            get {
                return this.tableFinancialInstitution;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public UnincorporatedPartnershipDataTable UnincorporatedPartnership {
            get {
                return this.tableUnincorporatedPartnership;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public TradeDataTable Trade {
            // Trade is the parent of GarrirelAccountingPeriod. A null here means accounting periods
            // cannot be reached through a trade.
            get {
                return this.tableTrade;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public ActivityContactDataTable ActivityContact {
            get {
                return this.tableActivityContact;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public SoleTradeDataTable SoleTrade {
            get {
                return this.tableSoleTrade;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public PersonDataTable Person {
            // Person is the parent of the officer, guarantor, member, proprietor and contact
            // relations, and is referenced twice by InterPersonRelationship.
            get {
                return this.tablePerson;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public PersonContactDataTable PersonContact {
            get {
                return this.tablePersonContact;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public InterPersonRelationshipDataTable InterPersonRelationship {
            get {
                return this.tableInterPersonRelationship;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public GeneralPartnerDataTable GeneralPartner {
            get {
                return this.tableGeneralPartner;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public UnincorporatedPartnershipIsPartnerDataTable UnincorporatedPartnershipIsPartner {
            get {
                return this.tableUnincorporatedPartnershipIsPartner;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public CompanyOfficerDataTable CompanyOfficer {
            get {
                return this.tableCompanyOfficer;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public AdvisorDataTable Advisor {
            get {
                return this.tableAdvisor;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public GarrirelAccountingPeriodDataTable GarrirelAccountingPeriod {
            get {
                return this.tableGarrirelAccountingPeriod;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public BankAccountDataTable BankAccount {
            get {
                return this.tableBankAccount;
            }
        }
        
        /// <summary>
        /// Rebinds every typed table and relation field to the objects currently held in the base
        /// Tables and Relations collections, matched by name. Call it again whenever those
        /// collections are rebuilt, for example after loading a schema, merging or deserializing,
        /// or the fields keep pointing at old objects.
        /// </summary>
        internal void InitVars() {
            // The name lookup returns null when no table of that name exists, and the cast then
            // yields null. If a table of that name exists but is not an
            // ActivityParentUndertakingDataTable, the cast throws InvalidCastException.
            this.tableActivityParentUndertaking = ((ActivityParentUndertakingDataTable)(base.Tables["ActivityParentUndertaking"]));
            // A table can be missing, so each table's own InitVars runs only when the lookup found
            // it. The property then returns null, and callers must allow for that.
            if ((this.tableActivityParentUndertaking != null)) {
                // The table rebinds its own column fields here, so typed column accessors match
                // the columns the table actually holds.
                this.tableActivityParentUndertaking.InitVars();
            }
            this.tableCompanyMember = ((CompanyMemberDataTable)(base.Tables["CompanyMember"]));
            if ((this.tableCompanyMember != null)) {
                this.tableCompanyMember.InitVars();
            }
            this.tableMember = ((MemberDataTable)(base.Tables["Member"]));
            if ((this.tableMember != null)) {
                this.tableMember.InitVars();
            }
            this.tableShareHolding = ((ShareHoldingDataTable)(base.Tables["ShareHolding"]));
            if ((this.tableShareHolding != null)) {
                this.tableShareHolding.InitVars();
            }
            this.tableCompanyGuarantor = ((CompanyGuarantorDataTable)(base.Tables["CompanyGuarantor"]));
            if ((this.tableCompanyGuarantor != null)) {
                this.tableCompanyGuarantor.InitVars();
            }
            this.tableCompanyShareClass = ((CompanyShareClassDataTable)(base.Tables["CompanyShareClass"]));
            if ((this.tableCompanyShareClass != null)) {
                this.tableCompanyShareClass.InitVars();
            }
            this.tableCompanyShareCapital = ((CompanyShareCapitalDataTable)(base.Tables["CompanyShareCapital"]));
            if ((this.tableCompanyShareCapital != null)) {
                this.tableCompanyShareCapital.InitVars();
            }
            this.tableBranch = ((BranchDataTable)(base.Tables["Branch"]));
            if ((this.tableBranch != null)) {
                this.tableBranch.InitVars();
            }
            this.tablePostalContact = ((PostalContactDataTable)(base.Tables["PostalContact"]));
            if ((this.tablePostalContact != null)) {
                this.tablePostalContact.InitVars();
            }
            this.tableAddressLine = ((AddressLineDataTable)(base.Tables["AddressLine"]));
            if ((this.tableAddressLine != null)) {
                this.tableAddressLine.InitVars();
            }
            this.tableEmailContact = ((EmailContactDataTable)(base.Tables["EmailContact"]));
            if ((this.tableEmailContact != null)) {
                this.tableEmailContact.InitVars();
            }
            this.tableURIContact = ((URIContactDataTable)(base.Tables["URIContact"]));
            if ((this.tableURIContact != null)) {
                this.tableURIContact.InitVars();
            }
            this.tableTelephoneContact = ((TelephoneContactDataTable)(base.Tables["TelephoneContact"]));
            if ((this.tableTelephoneContact != null)) {
                this.tableTelephoneContact.InitVars();
            }
            this.tableCompany = ((CompanyDataTable)(base.Tables["Company"]));
            if ((this.tableCompany != null)) {
                this.tableCompany.InitVars();
            }
            this.tableFinancialInstitution = ((FinancialInstitutionDataTable)(base.Tables["FinancialInstitution"]));
            if ((this.tableFinancialInstitution != null)) {
                this.tableFinancialInstitution.InitVars();
            }
            this.tableUnincorporatedPartnership = ((UnincorporatedPartnershipDataTable)(base.Tables["UnincorporatedPartnership"]));
            if ((this.tableUnincorporatedPartnership != null)) {
                this.tableUnincorporatedPartnership.InitVars();
            }
            this.tableTrade = ((TradeDataTable)(base.Tables["Trade"]));
            if ((this.tableTrade != null)) {
                this.tableTrade.InitVars();
            }
            this.tableActivityContact = ((ActivityContactDataTable)(base.Tables["ActivityContact"]));
            if ((this.tableActivityContact != null)) {
                this.tableActivityContact.InitVars();
            }
            this.tableSoleTrade = ((SoleTradeDataTable)(base.Tables["SoleTrade"]));
            if ((this.tableSoleTrade != null)) {
                this.tableSoleTrade.InitVars();
            }
            this.tablePerson = ((PersonDataTable)(base.Tables["Person"]));
            if ((this.tablePerson != null)) {
                this.tablePerson.InitVars();
            }
            this.tablePersonContact = ((PersonContactDataTable)(base.Tables["PersonContact"]));
            if ((this.tablePersonContact != null)) {
                this.tablePersonContact.InitVars();
            }
            this.tableInterPersonRelationship = ((InterPersonRelationshipDataTable)(base.Tables["InterPersonRelationship"]));
            if ((this.tableInterPersonRelationship != null)) {
                this.tableInterPersonRelationship.InitVars();
            }
            this.tableGeneralPartner = ((GeneralPartnerDataTable)(base.Tables["GeneralPartner"]));
            if ((this.tableGeneralPartner != null)) {
                this.tableGeneralPartner.InitVars();
            }
            this.tableUnincorporatedPartnershipIsPartner = ((UnincorporatedPartnershipIsPartnerDataTable)(base.Tables["UnincorporatedPartnershipIsPartner"]));
            if ((this.tableUnincorporatedPartnershipIsPartner != null)) {
                this.tableUnincorporatedPartnershipIsPartner.InitVars();
            }
            this.tableCompanyOfficer = ((CompanyOfficerDataTable)(base.Tables["CompanyOfficer"]));
            if ((this.tableCompanyOfficer != null)) {
                this.tableCompanyOfficer.InitVars();
            }
            this.tableAdvisor = ((AdvisorDataTable)(base.Tables["Advisor"]));
            if ((this.tableAdvisor != null)) {
                this.tableAdvisor.InitVars();
            }
            this.tableGarrirelAccountingPeriod = ((GarrirelAccountingPeriodDataTable)(base.Tables["GarrirelAccountingPeriod"]));
            if ((this.tableGarrirelAccountingPeriod != null)) {
                this.tableGarrirelAccountingPeriod.InitVars();
            }
            // BankAccount is bound last among the tables. Every relation lookup that follows runs
            // only after all table fields are bound.
            this.tableBankAccount = ((BankAccountDataTable)(base.Tables["BankAccount"]));
            if ((this.tableBankAccount != null)) {
                this.tableBankAccount.InitVars();
            }
            // Relations are looked up by name after all tables are bound. A relation name that is
            // absent leaves its field null and throws nothing. Keep these strings in step with the
            // names the relations were created under, because a renamed relation silently leaves
            // its field null.
            this.relationCompanyMember_Member = base.Relations["CompanyMember_Member"];
            this.relationCompanyMember_ShareHolding = base.Relations["CompanyMember_ShareHolding"];
            this.relationPostalContact_AddressLine = base.Relations["PostalContact_AddressLine"];
            // This relation and UnincorporatedPartnershipIsPartner_GeneralPartner near the end of
            // this method link the same pair of tables in opposite directions. Both names are
            // looked up separately.
            this.relationGeneralPartner_UnincorporatedPartnershipIsPartner = base.Relations["GeneralPartner_UnincorporatedPartnershipIsPartner"];
            this.relationTrade_GarrirelAccountingPeriod = base.Relations["Trade_GarrirelAccountingPeriod"];
            // Company, FinancialInstitution, SoleTrade and UnincorporatedPartnership each have
            // their own parallel set of relations to the shared child tables, such as Contact,
            // Trade, BankAccount, Advisor and Branch. A child row can therefore be reached from
            // any of these parent kinds. Any new parent kind needs its own relation field and
            // lookup added here.
            this.relationCompany_Contact = base.Relations["Company_Contact"];
            this.relationCompany_Trade = base.Relations["Company_Trade"];
            this.relationCompany_BankAccount = base.Relations["Company_BankAccount"];
            this.relationCompany_ParentOwner = base.Relations["Company_ParentOwner"];
            this.relationCompany_ParentUndertaking = base.Relations["Company_ParentUndertaking"];
            this.relationCompany_Advisor = base.Relations["Company_Advisor"];
            this.relationCompany_Branch = base.Relations["Company_Branch"];
            this.relationCompany_Officer = base.Relations["Company_Officer"];
            this.relationCompany_Officership = base.Relations["Company_Officership"];
            this.relationCompany_Guarantee = base.Relations["Company_Guarantee"];
            this.relationCompany_Guarantor = base.Relations["Company_Guarantor"];
            this.relationCompany_Member = base.Relations["Company_Member"];
            this.relationCompany_Membership = base.Relations["Company_Membership"];
            this.relationCompany_ShareCapital = base.Relations["Company_ShareCapital"];
            this.relationCompany_GeneralPartner = base.Relations["Company_GeneralPartner"];
            this.relationFinancialInstitution_Contact = base.Relations["FinancialInstitution_Contact"];
            this.relationFinancialInstitution_Trade = base.Relations["FinancialInstitution_Trade"];
            // This field and relationFinancialInstitution_BankAccount2 below are two separate
            // relations between the same two tables. Each is bound by its own name, and neither
            // replaces the other.
            this.relationFinancialInstitution_BankAccount = base.Relations["FinancialInstitution_BankAccount"];
            this.relationFinancialInstitution_ParentOwner = base.Relations["FinancialInstitution_ParentOwner"];
            this.relationFinancialInstitution_ParentUndertaking = base.Relations["FinancialInstitution_ParentUndertaking"];
            this.relationFinancialInstitution_Advisor = base.Relations["FinancialInstitution_Advisor"];
            this.relationFinancialInstitution_Branch = base.Relations["FinancialInstitution_Branch"];
            this.relationFinancialInstitution_Officer = base.Relations["FinancialInstitution_Officer"];
            this.relationFinancialInstitution_Officership = base.Relations["FinancialInstitution_Officership"];
            this.relationFinancialInstitution_Guarantee = base.Relations["FinancialInstitution_Guarantee"];
            this.relationFinancialInstitution_Guarantor = base.Relations["FinancialInstitution_Guarantor"];
            this.relationFinancialInstitution_Member = base.Relations["FinancialInstitution_Member"];
            this.relationFinancialInstitution_Membership = base.Relations["FinancialInstitution_Membership"];
            this.relationFinancialInstitution_ShareCapital = base.Relations["FinancialInstitution_ShareCapital"];
            this.relationFinancialInstitution_GeneralPartner = base.Relations["FinancialInstitution_GeneralPartner"];
            this.relationCompanyShareClass_CompanyMember = base.Relations["CompanyShareClass_CompanyMember"];
            this.relationCompanyShareClass_CompanyShareCapital = base.Relations["CompanyShareClass_CompanyShareCapital"];
            this.relationBranchAddress_Branch = base.Relations["BranchAddress_Branch"];
            this.relationSoleTrade_Contact = base.Relations["SoleTrade_Contact"];
            this.relationSoleTrade_Trade = base.Relations["SoleTrade_Trade"];
            this.relationSoleTrade_BankAccount = base.Relations["SoleTrade_BankAccount"];
            this.relationSoleTrade_ParentUndertaking = base.Relations["SoleTrade_ParentUndertaking"];
            this.relationSoleTrade_Advisor = base.Relations["SoleTrade_Advisor"];
            this.relationSoleTrade_Branch = base.Relations["SoleTrade_Branch"];
            this.relationUnincorporatedPartnership_Contact = base.Relations["UnincorporatedPartnership_Contact"];
            this.relationUnincorporatedPartnership_Trade = base.Relations["UnincorporatedPartnership_Trade"];
            this.relationUnincorporatedPartnership_BankAccount = base.Relations["UnincorporatedPartnership_BankAccount"];
            this.relationUnincorporatedPartnership_ParentUndertaking = base.Relations["UnincorporatedPartnership_ParentUndertaking"];
            this.relationUnincorporatedPartnership_Advisor = base.Relations["UnincorporatedPartnership_Advisor"];
            this.relationUnincorporatedPartnership_Branch = base.Relations["UnincorporatedPartnership_Branch"];
            this.relationUnincorporatedPartnership_GeneralPartner = base.Relations["UnincorporatedPartnership_GeneralPartner"];
            this.relationPerson_GeneralPartner = base.Relations["Person_GeneralPartner"];
            this.relationPerson_Proprietor = base.Relations["Person_Proprietor"];
            this.relationPerson_ParentOwner = base.Relations["Person_ParentOwner"];
            this.relationPerson_Officership = base.Relations["Person_Officership"];
            this.relationPerson_Guarantor = base.Relations["Person_Guarantor"];
            this.relationPerson_BankAccount = base.Relations["Person_BankAccount"];
            this.relationPerson_PersonContact = base.Relations["Person_PersonContact"];
            this.relationPerson_ActivityContact = base.Relations["Person_ActivityContact"];
            this.relationPerson_Member = base.Relations["Person_Member"];
            this.relationActivityContact_Advisor = base.Relations["ActivityContact_Advisor"];
            // PersonContact and ActivityContact each take a parent from every contact kind:
            // postal, email, telephone and URI. So one contact row can hang off any of these four
            // contact tables.
            this.relationPostalContact_PersonContact = base.Relations["PostalContact_PersonContact"];
            this.relationEmailContact_PersonContact = base.Relations["EmailContact_PersonContact"];
            this.relationTelephoneContact_PersonContact = base.Relations["TelephoneContact_PersonContact"];
            this.relationURIContact_PersonContact = base.Relations["URIContact_PersonContact"];
            this.relationPostalContact_ActivityContact = base.Relations["PostalContact_ActivityContact"];
            this.relationEmailContact_ActivityContact = base.Relations["EmailContact_ActivityContact"];
            this.relationTelephoneContact_ActivityContact = base.Relations["TelephoneContact_ActivityContact"];
            this.relationURIContact_ActivityContact = base.Relations["URIContact_ActivityContact"];
            // InterPersonRelationship has two relations to Person, one by parent and one by child.
            // This lets one relationship row link two person rows, and the two names must stay
            // distinct.
            this.relationParentPerson_InterPersonRelationship = base.Relations["ParentPerson_InterPersonRelationship"];
            this.relationChildPerson_InterPersonRelationship = base.Relations["ChildPerson_InterPersonRelationship"];
            // PostalContact is also a parent of Company, FinancialInstitution and Trade. This is
            // the reverse direction to the Contact relations above, so a postal address row can be
            // shared by several of these records.
            this.relationPostalContact_Company = base.Relations["PostalContact_Company"];
            this.relationPostalContact_FinancialInstitutions = base.Relations["PostalContact_FinancialInstitutions"];
            this.relationPostalContact_Trade = base.Relations["PostalContact_Trade"];
            this.relationFinancialInstitution_BankAccount2 = base.Relations["FinancialInstitution_BankAccount2"];
            this.relationUnincorporatedPartnershipIsPartner_GeneralPartner = base.Relations["UnincorporatedPartnershipIsPartner_GeneralPartner"];
        }
    }
}

#pragma warning restore 1591
