/*
 * Declares a telephone contact split into country code, national number and extension. It is
 * flagged as mobile or fax and has a settable label form.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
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
	/// The members its callers use on TelephoneContact.
	/// </summary>
	public interface ITelephoneNumberContact : IContact, IDomainEntity
	{
		/// <summary>
		/// The parts are strings, so leading zeros and plus signs are kept as given.
		/// </summary>
		string CountryCode { get; set; }

		string NationalNumber { get; set; }

		string ExtensionNumber { get; set; }

		/// <summary>
		/// IsMobile and IsFax are separate flags, and nothing here stops both being set at once.
		/// </summary>
		bool IsMobile { get; set; }

		bool IsFax { get; set; }

		string AddressLabel { get; set; }
	}
}
