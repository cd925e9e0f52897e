/*
 * Declares a sole trade: an activity run by one proprietor, with bank accounts, an employee count,
 * and start and end dates. It joins the activity, client, data-set and contact contracts.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade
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
	/// The members its callers use on SoleTrade.
	/// </summary>
	public interface ISoleTrade : IActivity, IClientEntity, IDataSetEntity, IContactableEntity
	{
		/// <summary>
		/// A single IPerson, while IPerson in turn carries a SoleTrades collection.
		/// </summary>
		Garrirel.Integration.Common.Xps.DomainModel.People.IPerson Proprietor { get; set; }

		/// <summary>
		/// Marked new, like the members below, so calls through ISoleTrade bind to these
		/// declarations rather than to any same-named base member.
		/// </summary>
		new Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IBankAccountCollection BankAccounts { get; }

		new int NumberOfEmployees { get; set; }

		/// <summary>
		/// Both dates are settable, and nothing here orders EndDate after StartDate.
		/// </summary>
		new DateTime EndDate { get; set; }

		new DateTime StartDate { get; set; }
	}
}
