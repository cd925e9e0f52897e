namespace Garrirel.Integration.Common.Xps.DataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Diagnostics.DebuggerStepThrough()]
    public partial class PracticeDataSet : global::System.Data.DataSet {
        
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

        public PracticeDataSet() {
            this.InitClass();
            System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler1;
            this.Relations.CollectionChanged += schemaChangedHandler1;
        }
        
        protected PracticeDataSet(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((strSchema != null)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)) { DtdProcessing = global::System.Xml.DtdProcessing.Prohibit, XmlResolver = null });
                if ((ds.Tables["ActivityParentUndertaking"] != null)) {
                    base.Tables.Add(new ActivityParentUndertakingDataTable(ds.Tables["ActivityParentUndertaking"]));
                }
                if ((ds.Tables["CompanyMember"] != null)) {
                    base.Tables.Add(new CompanyMemberDataTable(ds.Tables["CompanyMember"]));
                }
                if ((ds.Tables["Member"] != null)) {
                    base.Tables.Add(new MemberDataTable(ds.Tables["Member"]));
                }
                if ((ds.Tables["ShareHolding"] != null)) {
                    base.Tables.Add(new ShareHoldingDataTable(ds.Tables["ShareHolding"]));
                }
                if ((ds.Tables["CompanyGuarantor"] != null)) {
                    base.Tables.Add(new CompanyGuarantorDataTable(ds.Tables["CompanyGuarantor"]));
                }
                if ((ds.Tables["CompanyShareClass"] != null)) {
                    base.Tables.Add(new CompanyShareClassDataTable(ds.Tables["CompanyShareClass"]));
                }
                if ((ds.Tables["CompanyShareCapital"] != null)) {
                    base.Tables.Add(new CompanyShareCapitalDataTable(ds.Tables["CompanyShareCapital"]));
                }
                if ((ds.Tables["Branch"] != null)) {
                    base.Tables.Add(new BranchDataTable(ds.Tables["Branch"]));
                }
                if ((ds.Tables["PostalContact"] != null)) {
                    base.Tables.Add(new PostalContactDataTable(ds.Tables["PostalContact"]));
                }
                if ((ds.Tables["AddressLine"] != null)) {
                    base.Tables.Add(new AddressLineDataTable(ds.Tables["AddressLine"]));
                }
                if ((ds.Tables["EmailContact"] != null)) {
                    base.Tables.Add(new EmailContactDataTable(ds.Tables["EmailContact"]));
                }
                if ((ds.Tables["URIContact"] != null)) {
                    base.Tables.Add(new URIContactDataTable(ds.Tables["URIContact"]));
                }
                if ((ds.Tables["TelephoneContact"] != null)) {
                    base.Tables.Add(new TelephoneContactDataTable(ds.Tables["TelephoneContact"]));
                }
                if ((ds.Tables["Company"] != null)) {
                    base.Tables.Add(new CompanyDataTable(ds.Tables["Company"]));
                }
                if ((ds.Tables["FinancialInstitution"] != null)) {
                    base.Tables.Add(new FinancialInstitutionDataTable(ds.Tables["FinancialInstitution"]));
                }
                if ((ds.Tables["UnincorporatedPartnership"] != null)) {
                    base.Tables.Add(new UnincorporatedPartnershipDataTable(ds.Tables["UnincorporatedPartnership"]));
                }
                if ((ds.Tables["Trade"] != null)) {
                    base.Tables.Add(new TradeDataTable(ds.Tables["Trade"]));
                }
                if ((ds.Tables["ActivityContact"] != null)) {
                    base.Tables.Add(new ActivityContactDataTable(ds.Tables["ActivityContact"]));
                }
                if ((ds.Tables["SoleTrade"] != null)) {
                    base.Tables.Add(new SoleTradeDataTable(ds.Tables["SoleTrade"]));
                }
                if ((ds.Tables["Person"] != null)) {
                    base.Tables.Add(new PersonDataTable(ds.Tables["Person"]));
                }
                if ((ds.Tables["PersonContact"] != null)) {
                    base.Tables.Add(new PersonContactDataTable(ds.Tables["PersonContact"]));
                }
                if ((ds.Tables["InterPersonRelationship"] != null)) {
                    base.Tables.Add(new InterPersonRelationshipDataTable(ds.Tables["InterPersonRelationship"]));
                }
                if ((ds.Tables["GeneralPartner"] != null)) {
                    base.Tables.Add(new GeneralPartnerDataTable(ds.Tables["GeneralPartner"]));
                }
                if ((ds.Tables["UnincorporatedPartnershipIsPartner"] != null)) {
                    base.Tables.Add(new UnincorporatedPartnershipIsPartnerDataTable(ds.Tables["UnincorporatedPartnershipIsPartner"]));
                }
                if ((ds.Tables["CompanyOfficer"] != null)) {
                    base.Tables.Add(new CompanyOfficerDataTable(ds.Tables["CompanyOfficer"]));
                }
                if ((ds.Tables["Advisor"] != null)) {
                    base.Tables.Add(new AdvisorDataTable(ds.Tables["Advisor"]));
                }
                if ((ds.Tables["GarrirelAccountingPeriod"] != null)) {
                    base.Tables.Add(new GarrirelAccountingPeriodDataTable(ds.Tables["GarrirelAccountingPeriod"]));
                }
                if ((ds.Tables["BankAccount"] != null)) {
                    base.Tables.Add(new BankAccountDataTable(ds.Tables["BankAccount"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.InitClass();
            }
            this.GetSerializationData(info, context);
            System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ActivityParentUndertakingDataTable ActivityParentUndertaking {
            get {
                return this.tableActivityParentUndertaking;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CompanyMemberDataTable CompanyMember {
            get {
                return this.tableCompanyMember;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public MemberDataTable Member {
            get {
                return this.tableMember;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ShareHoldingDataTable ShareHolding {
            get {
                return this.tableShareHolding;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CompanyGuarantorDataTable CompanyGuarantor {
            get {
                return this.tableCompanyGuarantor;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CompanyShareClassDataTable CompanyShareClass {
            get {
                return this.tableCompanyShareClass;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CompanyShareCapitalDataTable CompanyShareCapital {
            get {
                return this.tableCompanyShareCapital;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BranchDataTable Branch {
            get {
                return this.tableBranch;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PostalContactDataTable PostalContact {
            get {
                return this.tablePostalContact;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public AddressLineDataTable AddressLine {
            get {
                return this.tableAddressLine;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public EmailContactDataTable EmailContact {
            get {
                return this.tableEmailContact;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public URIContactDataTable URIContact {
            get {
                return this.tableURIContact;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TelephoneContactDataTable TelephoneContact {
            get {
                return this.tableTelephoneContact;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CompanyDataTable Company {
            get {
                return this.tableCompany;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FinancialInstitutionDataTable FinancialInstitution {
            get {
                return this.tableFinancialInstitution;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public UnincorporatedPartnershipDataTable UnincorporatedPartnership {
            get {
                return this.tableUnincorporatedPartnership;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TradeDataTable Trade {
            get {
                return this.tableTrade;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ActivityContactDataTable ActivityContact {
            get {
                return this.tableActivityContact;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SoleTradeDataTable SoleTrade {
            get {
                return this.tableSoleTrade;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PersonDataTable Person {
            get {
                return this.tablePerson;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PersonContactDataTable PersonContact {
            get {
                return this.tablePersonContact;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public InterPersonRelationshipDataTable InterPersonRelationship {
            get {
                return this.tableInterPersonRelationship;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public GeneralPartnerDataTable GeneralPartner {
            get {
                return this.tableGeneralPartner;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public UnincorporatedPartnershipIsPartnerDataTable UnincorporatedPartnershipIsPartner {
            get {
                return this.tableUnincorporatedPartnershipIsPartner;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CompanyOfficerDataTable CompanyOfficer {
            get {
                return this.tableCompanyOfficer;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public AdvisorDataTable Advisor {
            get {
                return this.tableAdvisor;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public GarrirelAccountingPeriodDataTable GarrirelAccountingPeriod {
            get {
                return this.tableGarrirelAccountingPeriod;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BankAccountDataTable BankAccount {
            get {
                return this.tableBankAccount;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            PracticeDataSet cln = ((PracticeDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            this.Reset();
            global::System.Data.DataSet ds = new global::System.Data.DataSet();
            ds.ReadXml(reader);
            if ((ds.Tables["ActivityParentUndertaking"] != null)) {
                base.Tables.Add(new ActivityParentUndertakingDataTable(ds.Tables["ActivityParentUndertaking"]));
            }
            if ((ds.Tables["CompanyMember"] != null)) {
                base.Tables.Add(new CompanyMemberDataTable(ds.Tables["CompanyMember"]));
            }
            if ((ds.Tables["Member"] != null)) {
                base.Tables.Add(new MemberDataTable(ds.Tables["Member"]));
            }
            if ((ds.Tables["ShareHolding"] != null)) {
                base.Tables.Add(new ShareHoldingDataTable(ds.Tables["ShareHolding"]));
            }
            if ((ds.Tables["CompanyGuarantor"] != null)) {
                base.Tables.Add(new CompanyGuarantorDataTable(ds.Tables["CompanyGuarantor"]));
            }
            if ((ds.Tables["CompanyShareClass"] != null)) {
                base.Tables.Add(new CompanyShareClassDataTable(ds.Tables["CompanyShareClass"]));
            }
            if ((ds.Tables["CompanyShareCapital"] != null)) {
                base.Tables.Add(new CompanyShareCapitalDataTable(ds.Tables["CompanyShareCapital"]));
            }
            if ((ds.Tables["Branch"] != null)) {
                base.Tables.Add(new BranchDataTable(ds.Tables["Branch"]));
            }
            if ((ds.Tables["PostalContact"] != null)) {
                base.Tables.Add(new PostalContactDataTable(ds.Tables["PostalContact"]));
            }
            if ((ds.Tables["AddressLine"] != null)) {
                base.Tables.Add(new AddressLineDataTable(ds.Tables["AddressLine"]));
            }
            if ((ds.Tables["EmailContact"] != null)) {
                base.Tables.Add(new EmailContactDataTable(ds.Tables["EmailContact"]));
            }
            if ((ds.Tables["URIContact"] != null)) {
                base.Tables.Add(new URIContactDataTable(ds.Tables["URIContact"]));
            }
            if ((ds.Tables["TelephoneContact"] != null)) {
                base.Tables.Add(new TelephoneContactDataTable(ds.Tables["TelephoneContact"]));
            }
            if ((ds.Tables["Company"] != null)) {
                base.Tables.Add(new CompanyDataTable(ds.Tables["Company"]));
            }
            if ((ds.Tables["FinancialInstitution"] != null)) {
                base.Tables.Add(new FinancialInstitutionDataTable(ds.Tables["FinancialInstitution"]));
            }
            if ((ds.Tables["UnincorporatedPartnership"] != null)) {
                base.Tables.Add(new UnincorporatedPartnershipDataTable(ds.Tables["UnincorporatedPartnership"]));
            }
            if ((ds.Tables["Trade"] != null)) {
                base.Tables.Add(new TradeDataTable(ds.Tables["Trade"]));
            }
            if ((ds.Tables["ActivityContact"] != null)) {
                base.Tables.Add(new ActivityContactDataTable(ds.Tables["ActivityContact"]));
            }
            if ((ds.Tables["SoleTrade"] != null)) {
                base.Tables.Add(new SoleTradeDataTable(ds.Tables["SoleTrade"]));
            }
            if ((ds.Tables["Person"] != null)) {
                base.Tables.Add(new PersonDataTable(ds.Tables["Person"]));
            }
            if ((ds.Tables["PersonContact"] != null)) {
                base.Tables.Add(new PersonContactDataTable(ds.Tables["PersonContact"]));
            }
            if ((ds.Tables["InterPersonRelationship"] != null)) {
                base.Tables.Add(new InterPersonRelationshipDataTable(ds.Tables["InterPersonRelationship"]));
            }
            if ((ds.Tables["GeneralPartner"] != null)) {
                base.Tables.Add(new GeneralPartnerDataTable(ds.Tables["GeneralPartner"]));
            }
            if ((ds.Tables["UnincorporatedPartnershipIsPartner"] != null)) {
                base.Tables.Add(new UnincorporatedPartnershipIsPartnerDataTable(ds.Tables["UnincorporatedPartnershipIsPartner"]));
            }
            if ((ds.Tables["CompanyOfficer"] != null)) {
                base.Tables.Add(new CompanyOfficerDataTable(ds.Tables["CompanyOfficer"]));
            }
            if ((ds.Tables["Advisor"] != null)) {
                base.Tables.Add(new AdvisorDataTable(ds.Tables["Advisor"]));
            }
            if ((ds.Tables["GarrirelAccountingPeriod"] != null)) {
                base.Tables.Add(new GarrirelAccountingPeriodDataTable(ds.Tables["GarrirelAccountingPeriod"]));
            }
            if ((ds.Tables["BankAccount"] != null)) {
                base.Tables.Add(new BankAccountDataTable(ds.Tables["BankAccount"]));
            }
            this.DataSetName = ds.DataSetName;
            this.Prefix = ds.Prefix;
            this.Namespace = ds.Namespace;
            this.Locale = ds.Locale;
            this.CaseSensitive = ds.CaseSensitive;
            this.EnforceConstraints = ds.EnforceConstraints;
            this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
            this.InitVars();
        }
        
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
    }
}
