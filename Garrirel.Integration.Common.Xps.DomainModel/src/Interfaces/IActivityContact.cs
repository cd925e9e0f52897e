/*
 * Declares a contact attached to an activity. It links an activity, a person and a contact record,
 * together with position, description, a ContactType with a get-only ValueStatus beside it, and an
 * integer Usage. As an IDataSetEntity it is identified by DataSetID, the same kind of key the row
 * wrappers store as their links.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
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
	/// The members its callers use on ActivityContact.
	/// </summary>
	public interface IActivityContact : IDataSetEntity
	{
		IActivity Activity { get; set; }

		string Position { get; set; }

		IPerson Person { get; set; }

		string Description { get; set; }

		Garrirel.Integration.Common.Xps.DomainModel.Contacts.ContactType ContactType { get; set; }

		ValueStatus ContactType_ValueStatus { get; }

		IContact Contact { get; set; }

		int Usage { get; set; }
	}
}
