/*
 * Gathers everything a company record exposes: through inheritance, its activity, legal, data-set,
 * tax, period and contact roles, and on top of those the company flags, registration details and
 * five child collections. The collections are get-only, so callers change their contents through
 * each collection object and cannot replace the collection itself. BusinessStatus and BusinessSize
 * each have a read-only ValueStatus partner that callers can read but never set through this
 * interface.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DomainModel;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
	using Garrirel.Integration.Common.Xps.DomainModel.People;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;

	/// <summary>
	/// The members its callers use on Company, FinancialInstitution.
	/// </summary>
	public interface ICompany : IActivity, ILegalEntity, IDataSetEntity, ITaxableEntity, IPeriod, IContactableEntity
	{
		bool IsHoldingCompany { get; set; }

		bool HasShares { get; set; }

		bool IsLimited { get; set; }

		bool IsPublic { get; set; }

		bool IsGuaranteed { get; set; }

		ICompanyShareCapitalCollection ShareCapital { get; }

		ICompanyGuarantorCollection Guarantees { get; }

		IOfficershipCompanyChildCollection Officers { get; }

		IOfficershipOfficerChildCollection Officerships { get; }

		ICompanyShareMembershipCollection Members { get; }

		bool IsSection30Exempt { get; set; }

		BusinessStatusType BusinessStatus { get; set; }

		ValueStatus BusinessStatus_ValueStatus { get; }

		BusinessSizeType BusinessSize { get; set; }

		ValueStatus BusinessSize_ValueStatus { get; }

		string CountryOfRegistration { get; set; }

		/// <summary>
		/// DateTime cannot be null, so an unknown registration date still has to be held as some
		/// DateTime value.
		/// </summary>
		DateTime RegistrationDate { get; set; }

		IPostalContact RegisteredAddress { get; set; }

		string CompaniesHouseReference { get; set; }

		/// <summary>
		/// RegisteredNumber is an int, so it holds only digits up to 2147483647 and drops leading
		/// zeros. The text form of the reference is kept separately in CompaniesHouseReference.
		/// </summary>
		int RegisteredNumber { get; set; }

		new int CharityNumber { get; set; }

		new int VATNumber { get; set; }

		string ClientCode { get; set; }

		bool IsClient { get; set; }
	}
}
