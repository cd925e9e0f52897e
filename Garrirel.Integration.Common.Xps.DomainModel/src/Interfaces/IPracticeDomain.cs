/*
 * Declares the practice domain: the root that holds one PracticeDataSet, exposes a collection for
 * each kind of entity in it, and creates new entities of each kind. Collections come typed as
 * IDomainEntityCollection for people, companies, contacts, trades, partnerships and financial
 * institutions. The link and detail records use the plainer IEntityCollection,
 * IDataSetEntityCollection or IPeriodEntityCollection. GetDomainEntity and the indexer reach
 * entities by DomainEntityType, and the indexer returns the same IDomainEntityCollection type as
 * those properties.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel
{
	using Garrirel.Integration.Common.Xps.DataSets;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
	using Garrirel.Integration.Common.Xps.DomainModel.People;

	/// <summary>
	/// The practice domain: the entity collections over one PracticeDataSet and the factories of
	/// new entities.
	/// </summary>
	public interface IPracticeDomain
	{
		/// <summary>
		/// Settable, so the data set can be replaced after the domain is built.
		/// </summary>
		PracticeDataSet DomainDataSet { get; set; }

		IDomainEntityCollection People { get; }

		IEntityCollection PersonContacts { get; }

		IEntityCollection Contacts { get; }

		IDomainEntityCollection PostalContacts { get; }

		IDomainEntityCollection EmailContacts { get; }

		IDomainEntityCollection TelephoneContacts { get; }

		IDomainEntityCollection URIContacts { get; }

		IEntityCollection InterPersonRelationships { get; }

		IDomainEntityCollection Companies { get; }

		IEntityCollection Officerships { get; }

		IDomainEntityCollection SoleTrades { get; }

		IDomainEntityCollection Trades { get; }

		IEntityCollection Advisors { get; }

		IEntityCollection Branches { get; }

		IDataSetEntityCollection ActivityContacts { get; }

		IEntityCollection ActivityParentUndertakings { get; }

		/// <summary>
		/// ShareCapitals alone is an IPeriodEntityCollection, so only it can be queried by date
		/// through GetIntersection.
		/// </summary>
		IPeriodEntityCollection ShareCapitals { get; }

		IDataSetEntityCollection ShareClasses { get; }

		IEntityCollection CompanyMemberships { get; }

		IEntityCollection GeneralPartners { get; }

		IDomainEntityCollection Partnerships { get; }

		IDomainEntityCollection FinancialInstitutions { get; }

		IEntityCollection BankAccounts { get; }

		IEntityCollection CompanyGuarantors { get; }

		IEntityCollection ShareHoldings { get; }

		IEntityCollection GarrirelAccountingPeriods { get; }

		/// <summary>
		/// Each factory returns an interface type. The overloads with a string argument take a full
		/// name, address label or trading name for the new entity.
		/// </summary>
		IGuarantor CreateGuarantor();

		IPerson CreatePerson();

		IPartnership CreatePartnership();

		IPerson CreatePerson(string fullName);

		IPersonContact CreatePersonContact();

		IPostalContact CreatePostalContact();

		IPostalContact CreatePostalContact(string addressLabel);

		IEmailContact CreateEmailContact();

		IEmailContact CreateEmailContact(string addressLabel);

		IFinancialInstitution CreateFinancialInstitution();

		IBankAccount CreateBankAccount();

		ICompany CreateCompany();

		ITelephoneNumberContact CreateTelephoneContact();

		ITelephoneNumberContact CreateTelephoneContact(string addressLabel);

		IURIContact CreateURIContact();

		IURIContact CreateURIContact(string addressLabel);

		IInterPersonRelationship CreateInterPersonRelationship();

		IOfficership CreateOfficership();

		ISoleTrade CreateSoleTrade();

		ITrade CreateTrade();

		ITrade CreateTrade(string tradingName);

		IAdvisor CreateAdvisor();

		/// <summary>
		/// This overload takes the activity contact and the advisor type for the new advisor.
		/// </summary>
		IAdvisor CreateAdvisor(IActivityContact activityContact,AdvisorType advisorType);

		IShareCapital CreateShareCapital();

		IShareClass CreateShareClass();

		IShareHolding CreateShareHolding();

		IActivityParentUndertaking CreateActivityParentUndertaking();

		/// <summary>
		/// Returns IShareMembership, which extends ICompanyMembership, although the method name
		/// says member.
		/// </summary>
		IShareMembership CreateCompanyMember();

		IActivityContact CreateActivityContact();

		IGeneralPartner CreateGeneralPartner();

		IBranch CreateBranch();

		IGarrirelAccountingPeriod CreateGarrirelAccountingPeriod();

		/// <summary>
		/// Finds one entity by its type and string id.
		/// </summary>
		IDomainEntity GetDomainEntity(DomainEntityType type,string entityId);

		/// <summary>
		/// Indexer by entity type, returning the collection for that type.
		/// </summary>
		IDomainEntityCollection this[DomainEntityType type] { get; }
	}
}
