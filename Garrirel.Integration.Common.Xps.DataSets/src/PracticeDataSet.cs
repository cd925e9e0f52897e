/*
 * Points the strongly typed dataset's cached table and relation fields at whatever the base
 * DataSet currently holds under fixed names. InitVars first looks up each named table in
 * base.Tables, casts it to its typed table class and, when one is found, calls that table's own
 * InitVars. It then looks up each named relation in base.Relations. The fields reflect the
 * collections only as of the latest call, so any change to Tables or Relations needs another
 * InitVars before the fields are used. Nothing is created or added here; a name missing from a
 * collection leaves its field null.
 */
#pragma warning disable 1591

namespace Garrirel.Integration.Common.Xps.DataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PracticeDataSet : global::System.Data.DataSet {
        /// <summary>
        /// Takes no arguments and returns nothing; its whole effect is to overwrite every table
        /// field and every relation field from the base collections. Each table goes through the
        /// same three steps in order: look up by name, check for null, then call the nested
        /// InitVars. All tables are handled before any relation, but each relation lookup is by
        /// name alone and does not read the table fields set above.
        /// </summary>
        internal void InitVars() {
            // The explicit cast yields null when the indexer finds no table of that name. It
            // throws InvalidCastException when a table of that name exists but is not an
            // ActivityParentUndertakingDataTable, for example a plain DataTable.
            this.tableActivityParentUndertaking = ((ActivityParentUndertakingDataTable)(base.Tables["ActivityParentUndertaking"]));
            // Without this guard, a dataset that lacks the table would throw
            // NullReferenceException on the nested call. With it, the field is simply left null.
            if ((this.tableActivityParentUndertaking != null)) {
                this.tableActivityParentUndertaking.InitVars();
            }
            // Each remaining table follows the same pattern, and the string key must match the
            // table's name in the collection. A table renamed without updating its key here leaves
            // its field null rather than raising an error.
            this.tableCompanyMember = ((CompanyMemberDataTable)(base.Tables["CompanyMember"]));
            if ((this.tableCompanyMember != null)) {
                this.tableCompanyMember.InitVars();
            }
            this.tableMember = ((MemberDataTable)(base.Tables["Member"]));
            if ((this.tableMember != null)) {
                this.tableMember.InitVars();
            }
            // The value is reassigned on every call, so a table object bound by an earlier call is
            // dropped if the collection no longer holds a table of this name.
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
            // AddressLine is bound independently of PostalContact above. Either field can end up
            // null while the other is set, depending only on which names base.Tables holds.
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
            // Company gets no special treatment even though many relations below carry its name. A
            // missing Company table nulls only this field and does not affect those relation
            // lookups.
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
            // As with every table here, the nested InitVars runs only after the field is assigned
            // and found non-null.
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
            this.tableBankAccount = ((BankAccountDataTable)(base.Tables["BankAccount"]));
            if ((this.tableBankAccount != null)) {
                this.tableBankAccount.InitVars();
            }
            // Relations are taken straight from the base.Relations indexer with no cast and no
            // nested initialisation. A name absent from the collection leaves that field null, and
            // a lookup here never touches the table fields.
            this.relationCompanyMember_Member = base.Relations["CompanyMember_Member"];
            this.relationCompanyMember_ShareHolding = base.Relations["CompanyMember_ShareHolding"];
            this.relationPostalContact_AddressLine = base.Relations["PostalContact_AddressLine"];
            this.relationGeneralPartner_UnincorporatedPartnershipIsPartner = base.Relations["GeneralPartner_UnincorporatedPartnershipIsPartner"];
            this.relationTrade_GarrirelAccountingPeriod = base.Relations["Trade_GarrirelAccountingPeriod"];
            // The Company_ group here and the FinancialInstitution_ group that follows use the
            // same fifteen suffixes in the same order, from Contact through GeneralPartner. A
            // suffix added to or removed from only one group makes the two lists differ.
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
            // Each name in this group resolves on its own, so one missing FinancialInstitution_
            // relation nulls only its own field while the rest still bind.
            this.relationFinancialInstitution_Contact = base.Relations["FinancialInstitution_Contact"];
            this.relationFinancialInstitution_Trade = base.Relations["FinancialInstitution_Trade"];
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
            // Both CompanyShareClass_ relations are looked up separately, one ending in
            // CompanyMember and one in CompanyShareCapital.
            this.relationCompanyShareClass_CompanyMember = base.Relations["CompanyShareClass_CompanyMember"];
            this.relationCompanyShareClass_CompanyShareCapital = base.Relations["CompanyShareClass_CompanyShareCapital"];
            this.relationBranchAddress_Branch = base.Relations["BranchAddress_Branch"];
            // The SoleTrade_ group uses six of the Company_ suffixes: Contact, Trade, BankAccount,
            // ParentUndertaking, Advisor and Branch.
            this.relationSoleTrade_Contact = base.Relations["SoleTrade_Contact"];
            this.relationSoleTrade_Trade = base.Relations["SoleTrade_Trade"];
            this.relationSoleTrade_BankAccount = base.Relations["SoleTrade_BankAccount"];
            this.relationSoleTrade_ParentUndertaking = base.Relations["SoleTrade_ParentUndertaking"];
            this.relationSoleTrade_Advisor = base.Relations["SoleTrade_Advisor"];
            this.relationSoleTrade_Branch = base.Relations["SoleTrade_Branch"];
            // The UnincorporatedPartnership_ group uses the same six suffixes as SoleTrade_, plus
            // GeneralPartner.
            this.relationUnincorporatedPartnership_Contact = base.Relations["UnincorporatedPartnership_Contact"];
            this.relationUnincorporatedPartnership_Trade = base.Relations["UnincorporatedPartnership_Trade"];
            this.relationUnincorporatedPartnership_BankAccount = base.Relations["UnincorporatedPartnership_BankAccount"];
            this.relationUnincorporatedPartnership_ParentUndertaking = base.Relations["UnincorporatedPartnership_ParentUndertaking"];
            this.relationUnincorporatedPartnership_Advisor = base.Relations["UnincorporatedPartnership_Advisor"];
            this.relationUnincorporatedPartnership_Branch = base.Relations["UnincorporatedPartnership_Branch"];
            this.relationUnincorporatedPartnership_GeneralPartner = base.Relations["UnincorporatedPartnership_GeneralPartner"];
            // The Person_ group has its own mix of suffixes, including Proprietor, PersonContact
            // and ActivityContact, which none of the organisation groups above use.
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
            // Four contact kinds (Postal, Email, Telephone and URI) are each paired first with
            // PersonContact. The next four lines pair the same kinds, in the same order, with
            // ActivityContact.
            this.relationPostalContact_PersonContact = base.Relations["PostalContact_PersonContact"];
            this.relationEmailContact_PersonContact = base.Relations["EmailContact_PersonContact"];
            this.relationTelephoneContact_PersonContact = base.Relations["TelephoneContact_PersonContact"];
            this.relationURIContact_PersonContact = base.Relations["URIContact_PersonContact"];
            this.relationPostalContact_ActivityContact = base.Relations["PostalContact_ActivityContact"];
            this.relationEmailContact_ActivityContact = base.Relations["EmailContact_ActivityContact"];
            this.relationTelephoneContact_ActivityContact = base.Relations["TelephoneContact_ActivityContact"];
            this.relationURIContact_ActivityContact = base.Relations["URIContact_ActivityContact"];
            // Two separately named relations, ParentPerson_ and ChildPerson_, both end in
            // InterPersonRelationship. Each has its own field, so one can be null while the other
            // is set.
            this.relationParentPerson_InterPersonRelationship = base.Relations["ParentPerson_InterPersonRelationship"];
            this.relationChildPerson_InterPersonRelationship = base.Relations["ChildPerson_InterPersonRelationship"];
            // PostalContact also appears as the first part of relation names ending in Company,
            // FinancialInstitutions and Trade. Note the plural in FinancialInstitutions; the key
            // must match it exactly.
            this.relationPostalContact_Company = base.Relations["PostalContact_Company"];
            this.relationPostalContact_FinancialInstitutions = base.Relations["PostalContact_FinancialInstitutions"];
            this.relationPostalContact_Trade = base.Relations["PostalContact_Trade"];
            // This name ends in 2 and is a different key from FinancialInstitution_BankAccount
            // bound earlier in the FinancialInstitution_ group. The two resolve independently.
            this.relationFinancialInstitution_BankAccount2 = base.Relations["FinancialInstitution_BankAccount2"];
            // Uses the same two parts as GeneralPartner_UnincorporatedPartnershipIsPartner near
            // the top of the relation list, in reverse order. They are distinct keys, each bound
            // to its own field.
            this.relationUnincorporatedPartnershipIsPartner_GeneralPartner = base.Relations["UnincorporatedPartnershipIsPartner_GeneralPartner"];
        }
    }
}

#pragma warning restore 1591
