/*
 * Declares the link record between one person and one contact. It carries a description, a contact
 * type with its value status, and a usage number.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.People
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
	/// The members its callers use on PersonContact.
	/// </summary>
	public interface IPersonContact
	{
		IPerson Person { get; set; }

		string Description { get; set; }

		ContactType ContactType { get; set; }

		/// <summary>
		/// Read-only status paired with ContactType, in the same pattern as Gender_ValueStatus on
		/// IPerson.
		/// </summary>
		ValueStatus ContactType_ValueStatus { get; }

		IContact Contact { get; set; }

		/// <summary>
		/// Usage is a plain int, and no range is given here.
		/// </summary>
		int Usage { get; set; }
	}
}
