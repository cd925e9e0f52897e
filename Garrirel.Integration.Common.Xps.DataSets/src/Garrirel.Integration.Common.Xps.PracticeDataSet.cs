/*
 * Builds the whole schema of a typed DataSet in one method: InitClass names the set, fixes its
 * culture and comparison settings, creates one typed table object per entity, keeps each in a
 * field and adds it to the set, and then wires the tables together. Four foreign key constraints
 * with cascading delete and update tie a child table's key column to its parent's, and four
 * relations over the same columns mark those children as nested for XML. All relations are built
 * with createConstraints false, so apart from those four constraints they only let code walk
 * between related rows. Many child columns are shared by relations from several parent tables.
 * Every table has to be in the set before any constraint or relation names its columns, which is
 * why all tables are added first.
 */
namespace Garrirel.Integration.Common.Xps.DataSets {
    using System;
    using System.Data;
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PracticeDataSet : DataSet {
        /// <summary>
        /// Expects a freshly constructed set whose Tables and Relations are empty: running it a
        /// second time on the same set would add table and relation names already present, which
        /// the ADO.NET collections reject with DuplicateNameException.
        /// </summary>
        private void InitClass() {
            // DataSetName becomes the root element name when the set is written with WriteXml or
            // described with GetXmlSchema.
            this.DataSetName = "PracticeDataSet";
            // An empty prefix here and an empty namespace on the next line make the XML output use
            // unqualified element names.
            this.Prefix = "";
            this.Namespace = "";
            // A fixed culture instead of the current thread's culture, so string comparison,
            // sorting and Select filters on these tables give the same results on every machine.
            this.Locale = new System.Globalization.CultureInfo("en-US");
            // String comparisons in the tables ignore case, so a unique key check treats "ABC" and
            // "abc" as equal, and a Select filter matches either spelling.
            this.CaseSensitive = false;
            // With enforcement on, every row change is checked against the foreign key constraints
            // added below: a child row whose key has no parent is refused at once. A load that
            // adds child rows before their parents has to turn this off first; turning it back on
            // re-checks every row and throws ConstraintException if any row fails.
            this.EnforceConstraints = true;
            // Each table object is kept in a field, which the constraint and relation code below
            // reads its columns from, and is also added to base.Tables; without the add, the table
            // would stay outside the set and no relation could use its columns.
            this.tableActivityParentUndertaking = new ActivityParentUndertakingDataTable();
            base.Tables.Add(this.tableActivityParentUndertaking);
            this.tableCompanyMember = new CompanyMemberDataTable();
            base.Tables.Add(this.tableCompanyMember);
            this.tableMember = new MemberDataTable();
            base.Tables.Add(this.tableMember);
            this.tableShareHolding = new ShareHoldingDataTable();
            base.Tables.Add(this.tableShareHolding);
            this.tableCompanyGuarantor = new CompanyGuarantorDataTable();
            base.Tables.Add(this.tableCompanyGuarantor);
            this.tableCompanyShareClass = new CompanyShareClassDataTable();
            base.Tables.Add(this.tableCompanyShareClass);
            this.tableCompanyShareCapital = new CompanyShareCapitalDataTable();
            base.Tables.Add(this.tableCompanyShareCapital);
            this.tableBranch = new BranchDataTable();
            base.Tables.Add(this.tableBranch);
            this.tablePostalContact = new PostalContactDataTable();
            base.Tables.Add(this.tablePostalContact);
            this.tableAddressLine = new AddressLineDataTable();
            base.Tables.Add(this.tableAddressLine);
            this.tableEmailContact = new EmailContactDataTable();
            base.Tables.Add(this.tableEmailContact);
            this.tableURIContact = new URIContactDataTable();
            base.Tables.Add(this.tableURIContact);
            this.tableTelephoneContact = new TelephoneContactDataTable();
            base.Tables.Add(this.tableTelephoneContact);
            // Parents such as Company may be added after tables that refer to them, because no
            // constraint or relation is built until every table is in the set.
            this.tableCompany = new CompanyDataTable();
            base.Tables.Add(this.tableCompany);
            this.tableFinancialInstitution = new FinancialInstitutionDataTable();
            base.Tables.Add(this.tableFinancialInstitution);
            this.tableUnincorporatedPartnership = new UnincorporatedPartnershipDataTable();
            base.Tables.Add(this.tableUnincorporatedPartnership);
            this.tableTrade = new TradeDataTable();
            base.Tables.Add(this.tableTrade);
            this.tableActivityContact = new ActivityContactDataTable();
            base.Tables.Add(this.tableActivityContact);
            this.tableSoleTrade = new SoleTradeDataTable();
            base.Tables.Add(this.tableSoleTrade);
            this.tablePerson = new PersonDataTable();
            base.Tables.Add(this.tablePerson);
            this.tablePersonContact = new PersonContactDataTable();
            base.Tables.Add(this.tablePersonContact);
            this.tableInterPersonRelationship = new InterPersonRelationshipDataTable();
            base.Tables.Add(this.tableInterPersonRelationship);
            this.tableGeneralPartner = new GeneralPartnerDataTable();
            base.Tables.Add(this.tableGeneralPartner);
            this.tableUnincorporatedPartnershipIsPartner = new UnincorporatedPartnershipIsPartnerDataTable();
            base.Tables.Add(this.tableUnincorporatedPartnershipIsPartner);
            this.tableCompanyOfficer = new CompanyOfficerDataTable();
            base.Tables.Add(this.tableCompanyOfficer);
            this.tableAdvisor = new AdvisorDataTable();
            base.Tables.Add(this.tableAdvisor);
            this.tableGarrirelAccountingPeriod = new GarrirelAccountingPeriodDataTable();
            base.Tables.Add(this.tableGarrirelAccountingPeriod);
            this.tableBankAccount = new BankAccountDataTable();
            base.Tables.Add(this.tableBankAccount);
            // One local is reused for all four constraints; each constraint stays in its child
            // table's Constraints collection after the local moves on, and its rules are set
            // through the local right after it is added.
            System.Data.ForeignKeyConstraint fkc0;
            // Parent column CompanyMember.CompanyMember_Id, child column Member.CompanyMember_Id.
            // While constraints are enforced, a Member row whose CompanyMember_Id is not null and
            // matches no CompanyMember row is refused with InvalidConstraintException, and a null
            // value passes.
            fkc0 = new System.Data.ForeignKeyConstraint("CompanyMember_Member", new System.Data.DataColumn[] {
                        this.tableCompanyMember.CompanyMember_IdColumn}, new System.Data.DataColumn[] {
                        this.tableMember.CompanyMember_IdColumn});
            // A foreign key constraint belongs in the child table's collection; both tables are
            // already in this set, which the constraint needs.
            this.tableMember.Constraints.Add(fkc0);
            // AcceptChanges or RejectChanges on a CompanyMember row is not passed on to its Member
            // rows; those rows keep their own row state until they are accepted or rejected
            // themselves.
            fkc0.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            // Deleting a CompanyMember row deletes its Member rows too: removing the parent with
            // CompanyMember_Id 3 removes every Member row whose CompanyMember_Id is 3.
            fkc0.DeleteRule = System.Data.Rule.Cascade;
            // Changing the parent key rewrites the children: setting a CompanyMember row's
            // CompanyMember_Id from 3 to 4 sets each Member row that held 3 to 4, so they stay
            // attached.
            fkc0.UpdateRule = System.Data.Rule.Cascade;
            // ShareHolding rows depend on CompanyMember_Id in the same way, so deleting or
            // re-keying one CompanyMember row cascades to both its Member and its ShareHolding
            // rows.
            fkc0 = new System.Data.ForeignKeyConstraint("CompanyMember_ShareHolding", new System.Data.DataColumn[] {
                        this.tableCompanyMember.CompanyMember_IdColumn}, new System.Data.DataColumn[] {
                        this.tableShareHolding.CompanyMember_IdColumn});
            this.tableShareHolding.Constraints.Add(fkc0);
            fkc0.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc0.DeleteRule = System.Data.Rule.Cascade;
            fkc0.UpdateRule = System.Data.Rule.Cascade;
            // AddressLine rows follow PostalContact_Id with the same cascading rules, so deleting
            // a PostalContact deletes its address lines.
            fkc0 = new System.Data.ForeignKeyConstraint("PostalContact_AddressLine", new System.Data.DataColumn[] {
                        this.tablePostalContact.PostalContact_IdColumn}, new System.Data.DataColumn[] {
                        this.tableAddressLine.PostalContact_IdColumn});
            this.tableAddressLine.Constraints.Add(fkc0);
            fkc0.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc0.DeleteRule = System.Data.Rule.Cascade;
            fkc0.UpdateRule = System.Data.Rule.Cascade;
            // UnincorporatedPartnershipIsPartner rows follow GeneralPartner_Id of GeneralPartner
            // with the same cascading rules; this is the last constraint the method creates.
            fkc0 = new System.Data.ForeignKeyConstraint("GeneralPartner_UnincorporatedPartnershipIsPartner", new System.Data.DataColumn[] {
                        this.tableGeneralPartner.GeneralPartner_IdColumn}, new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnershipIsPartner.GeneralPartner_IdColumn});
            this.tableUnincorporatedPartnershipIsPartner.Constraints.Add(fkc0);
            fkc0.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc0.DeleteRule = System.Data.Rule.Cascade;
            fkc0.UpdateRule = System.Data.Rule.Cascade;
            // Covers exactly the columns of the first constraint. Because the false argument stops
            // the relation creating constraints of its own, the cascading rules come only from the
            // constraint already on Member; the relation adds navigation through GetChildRows and
            // GetParentRow, and nesting.
            this.relationCompanyMember_Member = new System.Data.DataRelation("CompanyMember_Member", new System.Data.DataColumn[] {
                        this.tableCompanyMember.CompanyMember_IdColumn}, new System.Data.DataColumn[] {
                        this.tableMember.CompanyMember_IdColumn}, false);
            // Nested makes WriteXml put each Member element inside the element of its
            // CompanyMember parent instead of in a separate top-level list, and the schema from
            // GetXmlSchema describes that nesting.
            this.relationCompanyMember_Member.Nested = true;
            this.Relations.Add(this.relationCompanyMember_Member);
            // ShareHolding rows nest under CompanyMember as well, so one CompanyMember element
            // holds both its Member and its ShareHolding elements.
            this.relationCompanyMember_ShareHolding = new System.Data.DataRelation("CompanyMember_ShareHolding", new System.Data.DataColumn[] {
                        this.tableCompanyMember.CompanyMember_IdColumn}, new System.Data.DataColumn[] {
                        this.tableShareHolding.CompanyMember_IdColumn}, false);
            this.relationCompanyMember_ShareHolding.Nested = true;
            this.Relations.Add(this.relationCompanyMember_ShareHolding);
            // AddressLine elements nest inside the element of their PostalContact.
            this.relationPostalContact_AddressLine = new System.Data.DataRelation("PostalContact_AddressLine", new System.Data.DataColumn[] {
                        this.tablePostalContact.PostalContact_IdColumn}, new System.Data.DataColumn[] {
                        this.tableAddressLine.PostalContact_IdColumn}, false);
            this.relationPostalContact_AddressLine.Nested = true;
            this.Relations.Add(this.relationPostalContact_AddressLine);
            // UnincorporatedPartnershipIsPartner elements nest inside their GeneralPartner
            // element; the relations after this one are not nested.
            this.relationGeneralPartner_UnincorporatedPartnershipIsPartner = new System.Data.DataRelation("GeneralPartner_UnincorporatedPartnershipIsPartner", new System.Data.DataColumn[] {
                        this.tableGeneralPartner.GeneralPartner_IdColumn}, new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnershipIsPartner.GeneralPartner_IdColumn}, false);
            this.relationGeneralPartner_UnincorporatedPartnershipIsPartner.Nested = true;
            this.Relations.Add(this.relationGeneralPartner_UnincorporatedPartnershipIsPartner);
            // None of the relations from here on has a constraint behind it: a child value may
            // match no parent row, and deleting a parent leaves its children as they are. Parent
            // and child columns must have matching types, or the DataRelation constructor throws.
            // From a Trade row, GetChildRows over this relation returns the
            // GarrirelAccountingPeriod rows whose Trade equals that row's DataSetID.
            this.relationTrade_GarrirelAccountingPeriod = new System.Data.DataRelation("Trade_GarrirelAccountingPeriod", new System.Data.DataColumn[] {
                        this.tableTrade.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableGarrirelAccountingPeriod.TradeColumn}, false);
            this.Relations.Add(this.relationTrade_GarrirelAccountingPeriod);
            // ActivityContact.Activity is the child column of four relations, with parents
            // Company, FinancialInstitution, SoleTrade and UnincorporatedPartnership. Each
            // relation searches only its own parent table, so finding a contact's owner means
            // trying GetParentRow on each one: with Activity 7 and a Company whose DataSetID is 7,
            // Company_Contact returns that company, and the other three return null unless their
            // tables also hold a row keyed 7.
            this.relationCompany_Contact = new System.Data.DataRelation("Company_Contact", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.ActivityColumn}, false);
            this.Relations.Add(this.relationCompany_Contact);
            // Trade.Activity is shared in the same way by four relations, from Company,
            // FinancialInstitution, SoleTrade and UnincorporatedPartnership.
            this.relationCompany_Trade = new System.Data.DataRelation("Company_Trade", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableTrade.ActivityColumn}, false);
            this.Relations.Add(this.relationCompany_Trade);
            // BankAccount.Owner is the child column of five relations, from Company,
            // FinancialInstitution, SoleTrade, UnincorporatedPartnership and Person, so an owner
            // key can resolve in any of those tables.
            this.relationCompany_BankAccount = new System.Data.DataRelation("Company_BankAccount", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBankAccount.OwnerColumn}, false);
            this.Relations.Add(this.relationCompany_BankAccount);
            // ActivityParentUndertaking has two reference columns: LegalEntity, reached here and
            // from FinancialInstitution and Person, and Activity, reached in the next relation and
            // from FinancialInstitution, SoleTrade and UnincorporatedPartnership.
            this.relationCompany_ParentOwner = new System.Data.DataRelation("Company_ParentOwner", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityParentUndertaking.LegalEntityColumn}, false);
            this.Relations.Add(this.relationCompany_ParentOwner);
            this.relationCompany_ParentUndertaking = new System.Data.DataRelation("Company_ParentUndertaking", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityParentUndertaking.ActivityColumn}, false);
            this.Relations.Add(this.relationCompany_ParentUndertaking);
            // Advisor.Activity is shared by relations from Company, FinancialInstitution,
            // SoleTrade and UnincorporatedPartnership; Advisor.ActivityContact is a separate
            // column linked further down.
            this.relationCompany_Advisor = new System.Data.DataRelation("Company_Advisor", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableAdvisor.ActivityColumn}, false);
            this.Relations.Add(this.relationCompany_Advisor);
            // Branch.Activity is shared by the same four activity tables; the branch's address
            // comes through a separate BranchAddress column.
            this.relationCompany_Branch = new System.Data.DataRelation("Company_Branch", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBranch.ActivityColumn}, false);
            this.Relations.Add(this.relationCompany_Branch);
            // CompanyOfficer has two columns that both point at Company.DataSetID: Company here
            // and Officer in the next relation. From one Company row, GetChildRows over
            // Company_Officer returns the officer rows of that company, and over
            // Company_Officership returns the rows in which that company is the officer.
            this.relationCompany_Officer = new System.Data.DataRelation("Company_Officer", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyOfficer.CompanyColumn}, false);
            this.Relations.Add(this.relationCompany_Officer);
            // The Officer column is also reached from FinancialInstitution and Person, so an
            // officer may be a row of any of those three tables.
            this.relationCompany_Officership = new System.Data.DataRelation("Company_Officership", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyOfficer.OfficerColumn}, false);
            this.Relations.Add(this.relationCompany_Officership);
            // CompanyGuarantor splits in the same way: the Company column, reached here and from
            // FinancialInstitution, holds the guaranteed entity, and the Entity column in the next
            // relation is also reached from FinancialInstitution and Person.
            this.relationCompany_Guarantee = new System.Data.DataRelation("Company_Guarantee", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyGuarantor.CompanyColumn}, false);
            this.Relations.Add(this.relationCompany_Guarantee);
            this.relationCompany_Guarantor = new System.Data.DataRelation("Company_Guarantor", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyGuarantor.EntityColumn}, false);
            this.Relations.Add(this.relationCompany_Guarantor);
            // CompanyMember.Company is reached here and from FinancialInstitution;
            // Member.Member_Column, in the next relation, is also reached from
            // FinancialInstitution and Person.
            this.relationCompany_Member = new System.Data.DataRelation("Company_Member", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyMember.CompanyColumn}, false);
            this.Relations.Add(this.relationCompany_Member);
            this.relationCompany_Membership = new System.Data.DataRelation("Company_Membership", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableMember.Member_ColumnColumn}, false);
            this.Relations.Add(this.relationCompany_Membership);
            // CompanyShareCapital.Company is reached here and from FinancialInstitution.
            this.relationCompany_ShareCapital = new System.Data.DataRelation("Company_ShareCapital", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyShareCapital.CompanyColumn}, false);
            this.Relations.Add(this.relationCompany_ShareCapital);
            // GeneralPartner.LegalEntity is reached here and from FinancialInstitution and Person;
            // GeneralPartner also has Activity and NonLegalEntity columns, both reached only from
            // UnincorporatedPartnership.
            this.relationCompany_GeneralPartner = new System.Data.DataRelation("Company_GeneralPartner", new System.Data.DataColumn[] {
                        this.tableCompany.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableGeneralPartner.LegalEntityColumn}, false);
            this.Relations.Add(this.relationCompany_GeneralPartner);
            // FinancialInstitution gets the same fifteen relations as Company, on the same child
            // columns, so any of those child values may resolve in either table, or in both if the
            // two tables share a key.
            this.relationFinancialInstitution_Contact = new System.Data.DataRelation("FinancialInstitution_Contact", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.ActivityColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Contact);
            this.relationFinancialInstitution_Trade = new System.Data.DataRelation("FinancialInstitution_Trade", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableTrade.ActivityColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Trade);
            this.relationFinancialInstitution_BankAccount = new System.Data.DataRelation("FinancialInstitution_BankAccount", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBankAccount.OwnerColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_BankAccount);
            this.relationFinancialInstitution_ParentOwner = new System.Data.DataRelation("FinancialInstitution_ParentOwner", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityParentUndertaking.LegalEntityColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_ParentOwner);
            this.relationFinancialInstitution_ParentUndertaking = new System.Data.DataRelation("FinancialInstitution_ParentUndertaking", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityParentUndertaking.ActivityColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_ParentUndertaking);
            this.relationFinancialInstitution_Advisor = new System.Data.DataRelation("FinancialInstitution_Advisor", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableAdvisor.ActivityColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Advisor);
            this.relationFinancialInstitution_Branch = new System.Data.DataRelation("FinancialInstitution_Branch", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBranch.ActivityColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Branch);
            // The Officer/Officership pair works as it does for Company: the first finds the
            // officers of this institution, the second the rows in which it is the officer.
            this.relationFinancialInstitution_Officer = new System.Data.DataRelation("FinancialInstitution_Officer", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyOfficer.CompanyColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Officer);
            this.relationFinancialInstitution_Officership = new System.Data.DataRelation("FinancialInstitution_Officership", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyOfficer.OfficerColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Officership);
            this.relationFinancialInstitution_Guarantee = new System.Data.DataRelation("FinancialInstitution_Guarantee", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyGuarantor.CompanyColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Guarantee);
            this.relationFinancialInstitution_Guarantor = new System.Data.DataRelation("FinancialInstitution_Guarantor", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyGuarantor.EntityColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Guarantor);
            this.relationFinancialInstitution_Member = new System.Data.DataRelation("FinancialInstitution_Member", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyMember.CompanyColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Member);
            this.relationFinancialInstitution_Membership = new System.Data.DataRelation("FinancialInstitution_Membership", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableMember.Member_ColumnColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_Membership);
            this.relationFinancialInstitution_ShareCapital = new System.Data.DataRelation("FinancialInstitution_ShareCapital", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyShareCapital.CompanyColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_ShareCapital);
            // Last of the FinancialInstitution relations that mirror Company; its separate
            // bank-account relation follows much further down.
            this.relationFinancialInstitution_GeneralPartner = new System.Data.DataRelation("FinancialInstitution_GeneralPartner", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableGeneralPartner.LegalEntityColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_GeneralPartner);
            // The relation named CompanyShareClass_CompanyMember has ShareHolding as its child
            // table, through ShareHolding.ShareClass; the next relation points
            // CompanyShareCapital.ShareClass at the same CompanyShareClass key.
            this.relationCompanyShareClass_CompanyMember = new System.Data.DataRelation("CompanyShareClass_CompanyMember", new System.Data.DataColumn[] {
                        this.tableCompanyShareClass.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableShareHolding.ShareClassColumn}, false);
            this.Relations.Add(this.relationCompanyShareClass_CompanyMember);
            this.relationCompanyShareClass_CompanyShareCapital = new System.Data.DataRelation("CompanyShareClass_CompanyShareCapital", new System.Data.DataColumn[] {
                        this.tableCompanyShareClass.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyShareCapital.ShareClassColumn}, false);
            this.Relations.Add(this.relationCompanyShareClass_CompanyShareCapital);
            // Branch.BranchAddress points at PostalContact.DataSetID. Because there is no
            // constraint, deleting the PostalContact leaves the branch with a key that
            // GetParentRow resolves to null.
            this.relationBranchAddress_Branch = new System.Data.DataRelation("BranchAddress_Branch", new System.Data.DataColumn[] {
                        this.tablePostalContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBranch.BranchAddressColumn}, false);
            this.Relations.Add(this.relationBranchAddress_Branch);
            // SoleTrade takes part only as an activity: its six relations reach the contact,
            // trade, bank account, parent undertaking, advisor and branch columns, and none of the
            // officer, guarantor, member, share capital or partner columns.
            this.relationSoleTrade_Contact = new System.Data.DataRelation("SoleTrade_Contact", new System.Data.DataColumn[] {
                        this.tableSoleTrade.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.ActivityColumn}, false);
            this.Relations.Add(this.relationSoleTrade_Contact);
            this.relationSoleTrade_Trade = new System.Data.DataRelation("SoleTrade_Trade", new System.Data.DataColumn[] {
                        this.tableSoleTrade.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableTrade.ActivityColumn}, false);
            this.Relations.Add(this.relationSoleTrade_Trade);
            this.relationSoleTrade_BankAccount = new System.Data.DataRelation("SoleTrade_BankAccount", new System.Data.DataColumn[] {
                        this.tableSoleTrade.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBankAccount.OwnerColumn}, false);
            this.Relations.Add(this.relationSoleTrade_BankAccount);
            this.relationSoleTrade_ParentUndertaking = new System.Data.DataRelation("SoleTrade_ParentUndertaking", new System.Data.DataColumn[] {
                        this.tableSoleTrade.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityParentUndertaking.ActivityColumn}, false);
            this.Relations.Add(this.relationSoleTrade_ParentUndertaking);
            this.relationSoleTrade_Advisor = new System.Data.DataRelation("SoleTrade_Advisor", new System.Data.DataColumn[] {
                        this.tableSoleTrade.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableAdvisor.ActivityColumn}, false);
            this.Relations.Add(this.relationSoleTrade_Advisor);
            this.relationSoleTrade_Branch = new System.Data.DataRelation("SoleTrade_Branch", new System.Data.DataColumn[] {
                        this.tableSoleTrade.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBranch.ActivityColumn}, false);
            this.Relations.Add(this.relationSoleTrade_Branch);
            // UnincorporatedPartnership reaches the same six activity columns as SoleTrade, and
            // GeneralPartner through two columns as well.
            this.relationUnincorporatedPartnership_Contact = new System.Data.DataRelation("UnincorporatedPartnership_Contact", new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnership.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.ActivityColumn}, false);
            this.Relations.Add(this.relationUnincorporatedPartnership_Contact);
            this.relationUnincorporatedPartnership_Trade = new System.Data.DataRelation("UnincorporatedPartnership_Trade", new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnership.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableTrade.ActivityColumn}, false);
            this.Relations.Add(this.relationUnincorporatedPartnership_Trade);
            this.relationUnincorporatedPartnership_BankAccount = new System.Data.DataRelation("UnincorporatedPartnership_BankAccount", new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnership.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBankAccount.OwnerColumn}, false);
            this.Relations.Add(this.relationUnincorporatedPartnership_BankAccount);
            this.relationUnincorporatedPartnership_ParentUndertaking = new System.Data.DataRelation("UnincorporatedPartnership_ParentUndertaking", new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnership.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityParentUndertaking.ActivityColumn}, false);
            this.Relations.Add(this.relationUnincorporatedPartnership_ParentUndertaking);
            this.relationUnincorporatedPartnership_Advisor = new System.Data.DataRelation("UnincorporatedPartnership_Advisor", new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnership.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableAdvisor.ActivityColumn}, false);
            this.Relations.Add(this.relationUnincorporatedPartnership_Advisor);
            this.relationUnincorporatedPartnership_Branch = new System.Data.DataRelation("UnincorporatedPartnership_Branch", new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnership.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBranch.ActivityColumn}, false);
            this.Relations.Add(this.relationUnincorporatedPartnership_Branch);
            // GeneralPartner.Activity is reached only from UnincorporatedPartnership, which links
            // a partnership to its partner rows.
            this.relationUnincorporatedPartnership_GeneralPartner = new System.Data.DataRelation("UnincorporatedPartnership_GeneralPartner", new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnership.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableGeneralPartner.ActivityColumn}, false);
            this.Relations.Add(this.relationUnincorporatedPartnership_GeneralPartner);
            // Person takes part only through legal-entity and contact columns: partner,
            // proprietor, parent owner, officer, guarantor, bank account owner, contacts and
            // member. It reaches none of the Activity columns.
            this.relationPerson_GeneralPartner = new System.Data.DataRelation("Person_GeneralPartner", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableGeneralPartner.LegalEntityColumn}, false);
            this.Relations.Add(this.relationPerson_GeneralPartner);
            // SoleTrade is both a parent, through DataSetID, and a child, through Proprietor,
            // which names the Person running it.
            this.relationPerson_Proprietor = new System.Data.DataRelation("Person_Proprietor", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableSoleTrade.ProprietorColumn}, false);
            this.Relations.Add(this.relationPerson_Proprietor);
            this.relationPerson_ParentOwner = new System.Data.DataRelation("Person_ParentOwner", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityParentUndertaking.LegalEntityColumn}, false);
            this.Relations.Add(this.relationPerson_ParentOwner);
            this.relationPerson_Officership = new System.Data.DataRelation("Person_Officership", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyOfficer.OfficerColumn}, false);
            this.Relations.Add(this.relationPerson_Officership);
            this.relationPerson_Guarantor = new System.Data.DataRelation("Person_Guarantor", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompanyGuarantor.EntityColumn}, false);
            this.Relations.Add(this.relationPerson_Guarantor);
            this.relationPerson_BankAccount = new System.Data.DataRelation("Person_BankAccount", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBankAccount.OwnerColumn}, false);
            this.Relations.Add(this.relationPerson_BankAccount);
            // PersonContact joins a Person through its Person column to a contact row through its
            // Contact column; the Contact column is shared by four relations below, from
            // PostalContact, EmailContact, TelephoneContact and URIContact.
            this.relationPerson_PersonContact = new System.Data.DataRelation("Person_PersonContact", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tablePersonContact.PersonColumn}, false);
            this.Relations.Add(this.relationPerson_PersonContact);
            // ActivityContact has a Person column as well as Activity and Contact, so one row can
            // tie an activity, a person and a contact record together.
            this.relationPerson_ActivityContact = new System.Data.DataRelation("Person_ActivityContact", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.PersonColumn}, false);
            this.Relations.Add(this.relationPerson_ActivityContact);
            this.relationPerson_Member = new System.Data.DataRelation("Person_Member", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableMember.Member_ColumnColumn}, false);
            this.Relations.Add(this.relationPerson_Member);
            // Advisor.ActivityContact points at ActivityContact.DataSetID, so an advisor is
            // reached through a contact row, and through it the person and the activity.
            this.relationActivityContact_Advisor = new System.Data.DataRelation("ActivityContact_Advisor", new System.Data.DataColumn[] {
                        this.tableActivityContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableAdvisor.ActivityContactColumn}, false);
            this.Relations.Add(this.relationActivityContact_Advisor);
            // A PersonContact's Contact value is looked up in each contact table through its own
            // relation; with Contact 12, only the tables holding a row keyed 12 return a parent.
            this.relationPostalContact_PersonContact = new System.Data.DataRelation("PostalContact_PersonContact", new System.Data.DataColumn[] {
                        this.tablePostalContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tablePersonContact.ContactColumn}, false);
            this.Relations.Add(this.relationPostalContact_PersonContact);
            this.relationEmailContact_PersonContact = new System.Data.DataRelation("EmailContact_PersonContact", new System.Data.DataColumn[] {
                        this.tableEmailContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tablePersonContact.ContactColumn}, false);
            this.Relations.Add(this.relationEmailContact_PersonContact);
            this.relationTelephoneContact_PersonContact = new System.Data.DataRelation("TelephoneContact_PersonContact", new System.Data.DataColumn[] {
                        this.tableTelephoneContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tablePersonContact.ContactColumn}, false);
            this.Relations.Add(this.relationTelephoneContact_PersonContact);
            this.relationURIContact_PersonContact = new System.Data.DataRelation("URIContact_PersonContact", new System.Data.DataColumn[] {
                        this.tableURIContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tablePersonContact.ContactColumn}, false);
            this.Relations.Add(this.relationURIContact_PersonContact);
            // ActivityContact.Contact is shared by the same four contact tables, in the same order
            // as for PersonContact.
            this.relationPostalContact_ActivityContact = new System.Data.DataRelation("PostalContact_ActivityContact", new System.Data.DataColumn[] {
                        this.tablePostalContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.ContactColumn}, false);
            this.Relations.Add(this.relationPostalContact_ActivityContact);
            this.relationEmailContact_ActivityContact = new System.Data.DataRelation("EmailContact_ActivityContact", new System.Data.DataColumn[] {
                        this.tableEmailContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.ContactColumn}, false);
            this.Relations.Add(this.relationEmailContact_ActivityContact);
            this.relationTelephoneContact_ActivityContact = new System.Data.DataRelation("TelephoneContact_ActivityContact", new System.Data.DataColumn[] {
                        this.tableTelephoneContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.ContactColumn}, false);
            this.Relations.Add(this.relationTelephoneContact_ActivityContact);
            this.relationURIContact_ActivityContact = new System.Data.DataRelation("URIContact_ActivityContact", new System.Data.DataColumn[] {
                        this.tableURIContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableActivityContact.ContactColumn}, false);
            this.Relations.Add(this.relationURIContact_ActivityContact);
            // InterPersonRelationship has two columns that both point at Person.DataSetID. A row
            // with ParentRelation 5 and ChildRelation 9 is a child of person 5 through this
            // relation and of person 9 through the next one.
            this.relationParentPerson_InterPersonRelationship = new System.Data.DataRelation("ParentPerson_InterPersonRelationship", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableInterPersonRelationship.ParentRelationColumn}, false);
            this.Relations.Add(this.relationParentPerson_InterPersonRelationship);
            this.relationChildPerson_InterPersonRelationship = new System.Data.DataRelation("ChildPerson_InterPersonRelationship", new System.Data.DataColumn[] {
                        this.tablePerson.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableInterPersonRelationship.ChildRelationColumn}, false);
            this.Relations.Add(this.relationChildPerson_InterPersonRelationship);
            // PostalContact is parent to several unconstrained columns here and above:
            // RegisteredAddress of Company and FinancialInstitution, TradeAddress of Trade,
            // BranchAddress and both contact link tables. Deleting a PostalContact cascades only
            // to its AddressLine rows and leaves all of these values pointing at nothing.
            this.relationPostalContact_Company = new System.Data.DataRelation("PostalContact_Company", new System.Data.DataColumn[] {
                        this.tablePostalContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableCompany.RegisteredAddressColumn}, false);
            this.Relations.Add(this.relationPostalContact_Company);
            this.relationPostalContact_FinancialInstitutions = new System.Data.DataRelation("PostalContact_FinancialInstitutions", new System.Data.DataColumn[] {
                        this.tablePostalContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.RegisteredAddressColumn}, false);
            this.Relations.Add(this.relationPostalContact_FinancialInstitutions);
            this.relationPostalContact_Trade = new System.Data.DataRelation("PostalContact_Trade", new System.Data.DataColumn[] {
                        this.tablePostalContact.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableTrade.TradeAddressColumn}, false);
            this.Relations.Add(this.relationPostalContact_Trade);
            // BankAccount.FinancialInstitution is a second column pointing at
            // FinancialInstitution, separate from Owner, so one institution row reaches accounts
            // it owns through FinancialInstitution_BankAccount and accounts whose
            // FinancialInstitution column names it through this relation.
            this.relationFinancialInstitution_BankAccount2 = new System.Data.DataRelation("FinancialInstitution_BankAccount2", new System.Data.DataColumn[] {
                        this.tableFinancialInstitution.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableBankAccount.FinancialInstitutionColumn}, false);
            this.Relations.Add(this.relationFinancialInstitution_BankAccount2);
            // GeneralPartner.NonLegalEntity points at UnincorporatedPartnership.DataSetID, so a
            // partner can be an unincorporated partnership as well as a Company,
            // FinancialInstitution or Person found through LegalEntity.
            this.relationUnincorporatedPartnershipIsPartner_GeneralPartner = new System.Data.DataRelation("UnincorporatedPartnershipIsPartner_GeneralPartner", new System.Data.DataColumn[] {
                        this.tableUnincorporatedPartnership.DataSetIDColumn}, new System.Data.DataColumn[] {
                        this.tableGeneralPartner.NonLegalEntityColumn}, false);
            this.Relations.Add(this.relationUnincorporatedPartnershipIsPartner_GeneralPartner);
        }
    }
}
