/*
 * Declares a parent undertaking of an activity as a period. It carries an
 * ActivityParentUndertakingType with a get-only ValueStatus beside it, an owner held either as an
 * ILegalEntity or as an INonLegalEntity, a decimal PercentageOwned, and the activity that is
 * owned.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DomainModel;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
	using Garrirel.Integration.Common.Xps.DomainModel.People;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;

	/// <summary>
	/// The members its callers use on ActivityParentUndertaking.
	/// </summary>
	public interface IActivityParentUndertaking : IPeriod
	{
		ActivityParentUndertakingType UndertakingType { get; set; }

		ValueStatus UndertakingType_ValueStatus { get; }

		ILegalEntity Owner { get; set; }

		INonLegalEntity NonLegalOwner { get; set; }

		decimal PercentageOwned { get; set; }

		IActivity Activity { get; set; }
	}
}
