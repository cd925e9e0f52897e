/*
 * An email contact: an IContact with a settable Address string. Listing IDomainEntity beside
 * IContact adds no members, since IContact already extends it. Address and the inherited
 * AddressLabel are separate strings, so the label shown for a contact need not match the address
 * itself.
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
	/// The members its callers use on the entities that share it.
	/// </summary>
	public interface IEmailContact : IContact, IDomainEntity
	{
		string Address { get; set; }
	}
}
