/*
 * Models a bank or similar institution as a company that is also a client entity, with its own
 * SortCode and a read-only array of ClientBankAccounts. Most members use new to re-declare members
 * already reachable through ICompany and its bases, so a reference typed IFinancialInstitution
 * binds to one definite member for each name. ClientCode and IsClient arrive from both ICompany
 * and IClientEntity; without the re-declarations, using them through this interface would be
 * ambiguous and would not compile.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution
{
	using Garrirel.Integration.Common.Xps.DomainModel;
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
	using Garrirel.Integration.Common.Xps.DomainModel.People;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;

	/// <summary>
	/// The members its callers use on FinancialInstitution.
	/// </summary>
	public interface IFinancialInstitution : ICompany, IClientEntity, ITaxableEntity, IPeriod
	{
		/// <summary>
		/// ClientBankAccounts is an array with no Add, unlike the BankAccounts collection below,
		/// and can only be read through this interface.
		/// </summary>
		IBankAccount[] ClientBankAccounts { get; }

		/// <summary>
		/// SortCode uses the same int form as IBankAccount.SortCode, so leading zeros are dropped
		/// here too.
		/// </summary>
		int SortCode { get; set; }

		new bool IsHoldingCompany { get; set; }

		new bool HasShares { get; set; }

		new bool IsLimited { get; set; }

		new bool IsPublic { get; set; }

		new bool IsGuaranteed { get; set; }

		new ICompanyShareCapitalCollection ShareCapital { get; }

		new ICompanyGuarantorCollection Guarantees { get; }

		new IOfficershipCompanyChildCollection Officers { get; }

		new IOfficershipOfficerChildCollection Officerships { get; }

		new ICompanyShareMembershipCollection Members { get; }

		new bool IsSection30Exempt { get; set; }

		new Activity.BodyCorporate.BusinessStatusType BusinessStatus { get; set; }

		new DomainModel.ValueStatus BusinessStatus_ValueStatus { get; }

		new Activity.BodyCorporate.BusinessSizeType BusinessSize { get; set; }

		new DomainModel.ValueStatus BusinessSize_ValueStatus { get; }

		new string CountryOfRegistration { get; set; }

		new DateTime RegistrationDate { get; set; }

		new IPostalContact RegisteredAddress { get; set; }

		new string CompaniesHouseReference { get; set; }

		new int RegisteredNumber { get; set; }

		new int CharityNumber { get; set; }

		new int VATNumber { get; set; }

		new string ActivityName { get; set; }

		/// <summary>
		/// Contacts is re-typed as IActivityActivityContactCollection, so through this interface it
		/// returns that type instead of the IEntityContactCollection declared by
		/// IContactableEntity.
		/// </summary>
		new Activity.IActivityActivityContactCollection Contacts { get; }

		new int DUNSNumber { get; set; }

		new string PrincipalActivity { get; set; }

		new Activity.IActivityAdvisorCollection Advisors { get; }

		new bool IsCharity { get; set; }

		new Activity.IActivityTradeCollection Trades { get; }

		new Activity.IActivityBranchCollection Branches { get; }

		new Activity.IActivityActivityParentUndertakingCollection ParentUndertakings { get; }

		new IBankAccountCollection BankAccounts { get; }

		new int NumberOfEmployees { get; set; }

		/// <summary>
		/// LegalName is writable here, while ILegalEntity declares it get-only. Code holding an
		/// ILegalEntity can read the name, but only an IFinancialInstitution reference can set it.
		/// </summary>
		new string LegalName { get; set; }

		new Activity.IActivityParentUndertakingCollection ActivityUndertakings { get; }

		new Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IGeneralPartnerOwnerCollection Partnerships { get; }

		new string ClientCode { get; set; }

		new bool IsClient { get; set; }
	}
}
