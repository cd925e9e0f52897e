/*
 * Declares a read-only view of a name split into title, given names and family name.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
	using Garrirel.Integration.Common.Xps.DomainModel;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;

	/// <summary>
	/// The members its callers use on PersonFullName.
	/// </summary>
	public interface IPersonFullName
	{
		/// <summary>
		/// There are only getters, so a name is set through the implementing type, unlike IPerson
		/// whose name parts are settable; this interface has Title where IPerson has Titles.
		/// </summary>
		string Title { get; }

		string GivenNames { get; }

		string FamilyName { get; }
	}
}
