/*
 * Defines the members shared by every kind of activity: company, partnership, sole trade and
 * financial institution are all read back as IActivity. It hides Contacts, EndDate and StartDate
 * from the inherited interfaces with `new`, so Contacts returns the activity-specific contact
 * collection. The related collections are get-only, and callers change them through each
 * collection's own Add.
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
	public interface IActivity : IContactableEntity, IPeriod
	{
		string ActivityName { get; set; }

		new IActivityActivityContactCollection Contacts { get; }

		int DUNSNumber { get; set; }

		string PrincipalActivity { get; set; }

		IActivityAdvisorCollection Advisors { get; }

		bool IsCharity { get; set; }

		IActivityTradeCollection Trades { get; }

		IActivityBranchCollection Branches { get; }

		IActivityActivityParentUndertakingCollection ParentUndertakings { get; }

		IBankAccountCollection BankAccounts { get; }

		int NumberOfEmployees { get; set; }

		int CharityNumber { get; set; }

		int VATNumber { get; set; }

		new DateTime EndDate { get; set; }

		new DateTime StartDate { get; set; }
	}
}
