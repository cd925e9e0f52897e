/*
 * Declares a postal address as a contact and domain entity. It holds free address lines plus town,
 * county, country and post code, along with label forms of the whole address.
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
	/// The members its callers use on PostalContact.
	/// </summary>
	public interface IPostalContact : IContact, IDomainEntity
	{
		/// <summary>
		/// An array, so the interface fixes no number of lines; a null or empty array is not ruled
		/// out here.
		/// </summary>
		string [] AddressLines { get; set; }

		string Town { get; set; }

		string County { get; set; }

		string Country { get; set; }

		string PostCode { get; set; }

		/// <summary>
		/// Read-only label variant without the post code; AddressLabel below is the settable full
		/// form.
		/// </summary>
		string AddressLabelNoPostCode { get; }

		/// <summary>
		/// Gives the normalized form as a returned IPostalContact rather than through a property of
		/// this one.
		/// </summary>
		IPostalContact GetNormalizedPostalContact();

		string AddressLabel { get; set; }
	}
}
