/*
 * Declares a trade carried on by an activity: trading name, address, SIC number and description,
 * employee count and business description. It runs over a period and carries its accounting
 * periods.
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
	/// The members its callers use on the entities that share it.
	/// </summary>
	public interface ITrade : IDomainEntity, IPeriod
	{
		/// <summary>
		/// Typed as IActivity, so a trade can hang off any activity kind, such as a sole trade or a
		/// partnership.
		/// </summary>
		IActivity Activity { get; set; }

		string TradingName { get; set; }

		IPostalContact TradeAddress { get; set; }

		int SICNumber { get; set; }

		string SICDescription { get; set; }

		int NumberOfEmployees { get; set; }

		string BusinessDescription { get; set; }

		/// <summary>
		/// Read-only, so callers get the periods but cannot replace the array through this
		/// property.
		/// </summary>
		IGarrirelAccountingPeriod[] AccountingPeriods { get; }
	}
}
