/*
 * Wraps one PracticeDataSet and presents each of its tables as a typed entity collection. Every
 * collection property builds a new wrapper over the matching table on each read, so all wrappers
 * share the one data set and hold no state of their own. Each Create method builds an entity bound
 * to this domain, adds it through the matching collection property and returns it. The overloads
 * that take a label or name first call the parameterless form and then set one property. The type
 * indexer maps a DomainEntityType to one of ten collections, and GetDomainEntity uses it to look
 * an entity up by id.
 */
using System;
using System.Data;
using System.Diagnostics;

using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
using Garrirel.Integration.Common.Xps.DomainModel.People;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;

namespace Garrirel.Integration.Common.Xps.DomainModel
{
    /// <summary>
    /// Marked serializable so a practice domain and the data set it holds through EntityDomain can
    /// be serialized as one object graph.
    /// </summary>
    [Serializable]
    public class PracticeDomain : EntityDomain, IPracticeDomain
    {
        /// <summary>
        /// The data set goes to the EntityDomain base, which holds it; the typed DomainDataSet
        /// property below reads it back from there.
        /// </summary>
        public PracticeDomain(PracticeDataSet domainDataSet) : base(domainDataSet)
        {
        }

        /// <summary>
        /// Starts the domain over a new, empty PracticeDataSet, so every collection begins with no
        /// entities.
        /// </summary>
        public PracticeDomain() : this(new PracticeDataSet())
        {
        }

        /// <summary>
        /// Hides the base property with a typed one, so callers and the collection properties below
        /// can reach named tables such as Person or Company without casting.
        /// </summary>
        public new PracticeDataSet DomainDataSet
        {
            get
            {
                // An explicit cast, so it throws InvalidCastException if the base ever holds a
                // data set that is not a PracticeDataSet.
                return (PracticeDataSet)(base.DomainDataSet);
            }
            set
            {
                // The parameter type already limits this setter to a PracticeDataSet, which keeps
                // the cast in the getter valid for values set here.
                base.DomainDataSet = value;
            }
        }

        #region GetDomainEntityCollections

        /// <summary>
        /// Reading People twice gives two distinct wrapper objects over the same Person table, so
        /// compare or keep entities, not collection instances.
        /// </summary>
        public IDomainEntityCollection People
        {
            get
            {
                return new PersonDomainCollection(this.DomainDataSet.Person);
            }
        }

        public IEntityCollection PersonContacts
        {
            get
            {
                return new PersonContactCollection(this.DomainDataSet.PersonContact);
            }
        }

        public IEntityCollection Contacts
        {
            get
            {
                // Unlike its neighbours, this collection is built from the whole domain instead of
                // one table.
                return new ContactCollection(this);
            }
        }

        public IDomainEntityCollection PostalContacts
        {
            get
            {
                return new PostalContactDomainCollection(this.DomainDataSet.PostalContact);
            }
        }

        public IDomainEntityCollection EmailContacts
        {
            get
            {
                return new EmailContactDomainCollection(this.DomainDataSet.EmailContact);
            }
        }

        public IDomainEntityCollection TelephoneContacts
        {
            get
            {
                return new TelephoneContactDomainCollection(this.DomainDataSet.TelephoneContact);
            }
        }

        public IDomainEntityCollection URIContacts
        {
            get
            {
                return new URIContactDomainCollection(this.DomainDataSet.URIContact);
            }
        }

        public IEntityCollection InterPersonRelationships
        {
            get
            {
                return new InterPersonRelationshipDomainCollection(this.DomainDataSet.InterPersonRelationship);
            }
        }

        public IDomainEntityCollection Companies
        {
            get
            {
                return new Activity.BodyCorporate.Company.CompanyDomainCollection(this.DomainDataSet.Company);
            }
        }

        public IEntityCollection Officerships
        {
            get
            {
                return new Activity.BodyCorporate.Company.OfficershipDomainCollection(this.DomainDataSet.CompanyOfficer);
            }
        }

        public IDomainEntityCollection SoleTrades
        {
            get
            {
                return new Activity.UnincorporatedBody.SoleTrade.SoleTradeDomainCollection(this.DomainDataSet.SoleTrade);
            }
        }

        public IDomainEntityCollection Trades
        {
            get
            {
                return new TradeDomainCollection(this.DomainDataSet.Trade);
            }
        }

        public IEntityCollection Advisors
        {
            get
            {
                return new AdvisorDomainCollection(this.DomainDataSet.Advisor);
            }
        }

        public IEntityCollection Branches
        {
            get
            {
                return new BranchDomainCollection(this.DomainDataSet.Branch);
            }
        }

        /// <summary>
        /// Typed as IDataSetEntityCollection rather than the entity-collection interfaces the other
        /// properties return.
        /// </summary>
        public IDataSetEntityCollection ActivityContacts
        {
            get
            {
                return new ActivityContactDomainCollection(this.DomainDataSet.ActivityContact);
            }
        }
        public IEntityCollection ActivityParentUndertakings
        {
            get
            {
                return new ActivityParentUndertakingDomainCollection(this.DomainDataSet.ActivityParentUndertaking);
            }
        }

        /// <summary>
        /// Typed as IPeriodEntityCollection, which is why CreateShareCapital casts it to
        /// IEntityCollection before calling Add.
        /// </summary>
        public IPeriodEntityCollection ShareCapitals
        {
            get
            {
                return new Activity.BodyCorporate.Company.ShareCapitalDomainCollection(this.DomainDataSet.CompanyShareCapital);
            }
        }

        public IDataSetEntityCollection ShareClasses
        {
            get
            {
                return new Activity.BodyCorporate.Company.ShareClassDomainCollection(this.DomainDataSet.CompanyShareClass);
            }
        }

        public IEntityCollection CompanyMemberships
        {
            get
            {
                // CompanyMemberships wraps the CompanyMember table; CreateCompanyMember adds
                // ShareMembership entities through it.
                return new Activity.BodyCorporate.Company.ShareMembershipDomainCollection(this.DomainDataSet.CompanyMember);
            }
        }

        public IEntityCollection GeneralPartners
        {
            get
            {
                return new GeneralPartnerDomainCollection(this.DomainDataSet.GeneralPartner);
            }
        }

        public IDomainEntityCollection Partnerships
        {
            get
            {
                // Partnerships is backed by the UnincorporatedPartnership table, and
                // CreatePartnership adds to it.
                return new PartnershipDomainCollection(this.DomainDataSet.UnincorporatedPartnership);
            }
        }

        public IDomainEntityCollection FinancialInstitutions
        {
            get
            {
                return new FinancialInstitutionDomainCollection(this.DomainDataSet.FinancialInstitution);
            }
        }

        public IEntityCollection BankAccounts
        {
            get
            {
                return new BankAccountDomainCollection(this.DomainDataSet.BankAccount);
            }
        }

        public IEntityCollection CompanyGuarantors
        {
            get
            {
                return new Activity.BodyCorporate.Company.GuarantorDomainCollection(this.DomainDataSet.CompanyGuarantor);
            }
        }

        public IEntityCollection ShareHoldings
        {
            get
            {
                return new Activity.BodyCorporate.Company.ShareHoldingDomainCollection(this.DomainDataSet.ShareHolding);
            }
        }

        public IEntityCollection GarrirelAccountingPeriods
        {
            get
            {
                return new GarrirelAccountingPeriodDomainCollection(this.DomainDataSet.GarrirelAccountingPeriod);
            }
        }
        #endregion
        #region Implementation of IPracticeDomain
        public IGuarantor CreateGuarantor()
        {
            // Creation pattern shared by every Create method: the entity is given this domain,
            // then added through a freshly built collection wrapper that is discarded after Add.
            Guarantor newItem = new Guarantor(this);
			this.CompanyGuarantors.Add(newItem);
			return newItem;
        }

        public IPerson CreatePerson()
        {
            Person newItem = new Person(this);
            this.People.Add(newItem);
            return newItem;
        }
        /// <summary>
        /// Create a new <see cref="IPartnership"/>
        /// </summary>
        /// <returns>The new partnership</returns>
        public IPartnership CreatePartnership()
        {
            Partnership newItem = new Partnership(this);
			this.Partnerships.Add(newItem);
			return newItem;
        }

        public IPerson CreatePerson(string fullName)
        {
            // Reuses CreatePerson, so the person is already in People when FullName is set; the
            // name is assigned to the entity that was added, not to a copy.
            IPerson newItem = this.CreatePerson();
			newItem.FullName = fullName;
			return newItem;
        }

        public IPersonContact CreatePersonContact()
        {
            PersonContact newItem = new PersonContact(this);
            this.PersonContacts.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// Sets the label and returns the same object, so each typed overload can cast the result
        /// back to the contact type it passed in.
        /// </summary>
        private IContact AssignAddressLabel(IContact contact,string addressLabel)
        {
            contact.AddressLabel = addressLabel;
            return contact;
        }
        public IPostalContact CreatePostalContact()
        {
            PostalContact newItem = new PostalContact(this);
            this.PostalContacts.Add(newItem);
            return newItem;
        }

        public IPostalContact CreatePostalContact(string addressLabel)
        {
            // The contact is created and added first, then labelled; the cast holds because
            // AssignAddressLabel returns its argument unchanged.
            return (IPostalContact)this.AssignAddressLabel(this.CreatePostalContact(),addressLabel);
        }

        public IEmailContact CreateEmailContact()
        {
            EmailContact newItem = new EmailContact(this);
            this.EmailContacts.Add(newItem);
            return newItem;
        }

        public IEmailContact CreateEmailContact(string addressLabel)
        {
            // Same order as the postal overload: add through EmailContacts, then set AddressLabel
            // on the returned instance.
            return (IEmailContact)this.AssignAddressLabel(CreateEmailContact(),addressLabel);
        }

        public IFinancialInstitution CreateFinancialInstitution()
        {
            FinancialInstitution newItem = new FinancialInstitution(this);
            this.FinancialInstitutions.Add(newItem);
            return newItem;
        }

        public IBankAccount CreateBankAccount()
        {
            BankAccount newItem = new BankAccount(this);
            this.BankAccounts.Add(newItem);
            return newItem;
        }
        /// <summary>
        /// Create a new <see cref="ICompany"/> 
        /// </summary>
        /// <returns>The new company</returns>
        public ICompany CreateCompany()
        {
            Company newItem = new Company(this);
            this.Companies.Add(newItem);
            return newItem;
        }

        public ITelephoneNumberContact CreateTelephoneContact()
        {
            TelephoneContact newItem = new TelephoneContact(this);
            this.TelephoneContacts.Add(newItem);
            return newItem;
        }

        public ITelephoneNumberContact CreateTelephoneContact(string addressLabel)
        {
            // Telephone contacts are exposed as ITelephoneNumberContact, so the cast back uses
            // that interface rather than the TelephoneContact class.
            return (ITelephoneNumberContact)this.AssignAddressLabel(this.CreateTelephoneContact(),addressLabel);
        }

        public IURIContact CreateURIContact()
        {
            URIContact newItem = new URIContact(this);
            this.URIContacts.Add(newItem);
            return newItem;
        }

        public IURIContact CreateURIContact(string addressLabel)
        {
            return (IURIContact)this.AssignAddressLabel(this.CreateURIContact(),addressLabel);
        }

        public IInterPersonRelationship CreateInterPersonRelationship()
        {
            InterPersonRelationship newItem = new InterPersonRelationship(this);
            this.InterPersonRelationships.Add(newItem);
            return newItem;
        }

        public IOfficership CreateOfficership()
        {
            Officership newItem = new Officership(this);
            this.Officerships.Add(newItem);
            return newItem;
        }

        public ISoleTrade CreateSoleTrade()
        {
            SoleTrade newItem = new SoleTrade(this);
            this.SoleTrades.Add(newItem);
            return newItem;
        }

        public ITrade CreateTrade()
        {
            Trade newItem = new Trade(this);
            this.Trades.Add(newItem);
            return newItem;
        }

        public ITrade CreateTrade(string tradingName)
        {
            // Like CreatePerson(string), the trade is added before TradingName is set.
            ITrade newItem = this.CreateTrade();
			newItem.TradingName = tradingName;
			return newItem;
        }

        /// <summary>
        /// Creates an instance of an IAdvisor
        /// </summary>
        public IAdvisor CreateAdvisor()
        {
            Advisor newItem = new Advisor(this);
            this.Advisors.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// Creates an instance of an IAdvisor
        /// </summary>
        public IAdvisor CreateAdvisor(IActivityContact activityContact,AdvisorType advisorType)
        {
            // Unlike the labelled overloads, this one sets ActivityContact and AdvisorType before
            // adding the advisor to Advisors, so the entity is fully populated when the add
            // happens.
            Advisor newItem = new Advisor(this);
            newItem.ActivityContact = activityContact;
            newItem.AdvisorType = advisorType;
            this.Advisors.Add(newItem);
            return newItem;
        }

        public IShareCapital CreateShareCapital()
        {
            // Add is reached through a cast to IEntityCollection because ShareCapitals returns the
            // period collection interface.
            ShareCapital newItem = new ShareCapital(this);
            ((IEntityCollection)this.ShareCapitals).Add(newItem);
            return newItem;
        }

        public IShareClass CreateShareClass()
        {
            ShareClass newItem = new ShareClass(this);
            this.ShareClasses.Add(newItem);
            return newItem;
        }

        public IShareHolding CreateShareHolding()
        {
            ShareHolding newItem = new ShareHolding(this);
            this.ShareHoldings.Add(newItem);
            return newItem;
        }

        public IActivityParentUndertaking CreateActivityParentUndertaking()
        {
            ActivityParentUndertaking newItem = new ActivityParentUndertaking(this);
            this.ActivityParentUndertakings.Add(newItem);
            return newItem;
        }
        public IShareMembership CreateCompanyMember()
        {
            // The method name speaks of company members, but the entity built and returned is a
            // ShareMembership.
            ShareMembership newItem = new ShareMembership(this);
            this.CompanyMemberships.Add(newItem);
            return newItem;
        }

        public IActivityContact CreateActivityContact()
        {
            // ActivityContacts is an IDataSetEntityCollection, and its Add is called directly
            // here.
            ActivityContact newItem = new ActivityContact(this);
            this.ActivityContacts.Add(newItem);
            return newItem;
        }

        public IGeneralPartner CreateGeneralPartner()
        {
            GeneralPartner newItem = new GeneralPartner(this);
            this.GeneralPartners.Add(newItem);
			return newItem;
        }


        public IBranch CreateBranch()
        {
            Branch newItem = new Branch(this);
            this.Branches.Add(newItem);
            return newItem;
        }

        public IGarrirelAccountingPeriod CreateGarrirelAccountingPeriod()
        {
            GarrirelAccountingPeriod newItem = new GarrirelAccountingPeriod(this);
            this.GarrirelAccountingPeriods.Add(newItem);
            return newItem;
        }
        #endregion
        #region Implementation of IEntityDomain

        /// <summary>
        /// Picks the collection with the type indexer, then asks it for entities with this id. The
        /// collection returns an array; with one or more matches only element zero is returned,
        /// with none the result is null. A type the indexer does not map throws before any lookup,
        /// e.g. DomainEntityType.Trade searches Trades, but no DomainEntityType case reaches
        /// Advisors or Branches.
        /// </summary>
        public IDomainEntity GetDomainEntity(DomainEntityType type,string entityId)
        {
            IDomainEntity [] results = this[type].GetDomainEntity(entityId);
            // An empty array means no entity in that table has the id, and the method answers null
            // rather than throwing.
            if (results.Length > 0)
            {
                return results[0];
            }
            return null;
        }

        /// <summary>
        /// Maps exactly ten types, each to a property returning IDomainEntityCollection.
        /// Collections exposed only as IEntityCollection or its variants, such as Officerships or
        /// ShareHoldings, have no entry. Each call still builds a new wrapper through the property.
        /// </summary>
        public IDomainEntityCollection this[DomainEntityType type]
        {
            get
            {
                switch(type)
                {
                    case DomainEntityType.Company:
                    {
                        return this.Companies;
                    }
                    case DomainEntityType.EmailContact:
                    {
                        return this.EmailContacts;
                    }
                    case DomainEntityType.FinancialInstitution:
                    {
                        return this.FinancialInstitutions;
                    }
                    case DomainEntityType.Partnership:
                    {
                        return this.Partnerships;
                    }
                    case DomainEntityType.Person:
                    {
                        return this.People;
                    }
                    case DomainEntityType.PostalContact:
                    {
                        return this.PostalContacts;
                    }
                    case DomainEntityType.SoleTrade:
                    {
                        return this.SoleTrades;
                    }
                    case DomainEntityType.TelephoneNumberContact:
                    {
                        return this.TelephoneContacts;
                    }
                    case DomainEntityType.Trade:
                    {
                        return this.Trades;
                    }
                    case DomainEntityType.URIContact:
                    {
                        return this.URIContacts;
                    }
                    default:
                        // Any value not listed above ends here, so a new DomainEntityType needs
                        // its own case before GetDomainEntity can serve it.
                        throw new Exception("Unkown DomainEntityType");
                }
            }
        }

        #endregion
   }
}
