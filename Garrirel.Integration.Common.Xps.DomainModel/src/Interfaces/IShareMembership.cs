/*
 * Declares one membership of a company: its members as legal entities, the share holdings they
 * carry, a control figure, and a start and end date.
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
	/// The members its callers use on ShareMembership.
	/// </summary>
	public interface IShareMembership : ICompanyMembership
	{
		new ICompany Company { get; set; }

		/// <summary>
		/// The start and end dates are declared here directly, whereas IShareCapital takes its
		/// dates through IPeriod.
		/// </summary>
		DateTime EndDate { get; set; }

		DateTime StartDate { get; set; }

		/// <summary>
		/// Control is a decimal, and no range is given here.
		/// </summary>
		decimal Control { get; set; }

		ILegalEntityCollection Members { get; }

		IShareMembershipShareHoldingCollection ShareHoldings { get; }
	}
}
