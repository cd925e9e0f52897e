/*
 * Declares a class of shares by name and data-set id. It carries flags for preference, redemption,
 * deferral, voting, pre-emption and cumulation, plus a voting category and a preference amount.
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
	/// The members its callers use on ShareClass.
	/// </summary>
	public interface IShareClass
	{
		string DataSetID { get; set; }

		/// <summary>
		/// VotingCategory is free text, set separately from the IsVoting flag.
		/// </summary>
		string VotingCategory { get; set; }

		bool IsPreference { get; set; }

		bool IsRedeemable { get; set; }

		/// <summary>
		/// A decimal amount alongside the IsPreference flag; the interface sets the two
		/// independently.
		/// </summary>
		decimal Preference { get; set; }

		string Name { get; set; }

		bool IsDeferred { get; set; }

		bool IsVoting { get; set; }

		bool HasPreEmptionRights { get; set; }

		bool IsCumulative { get; set; }
	}
}
