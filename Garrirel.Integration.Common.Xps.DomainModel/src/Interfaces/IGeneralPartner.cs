/*
 * Link record between a partnership and one of its partners, carrying the share owned and the
 * dates of the interest. The partner sits in one of two slots, Owner for a legal entity and
 * NonLegalOwner for a non-legal one; both are settable and nothing here makes them exclusive. It
 * does not extend IPeriod, so StartDate and EndDate are declared here directly.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership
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
	/// The members its callers use on GeneralPartner.
	/// </summary>
	public interface IGeneralPartner
	{
		ILegalEntity Owner { get; set; }

		INonLegalEntity NonLegalOwner { get; set; }

		decimal PercentageOwned { get; set; }

		IPartnership Partnership { get; set; }

		DateTime EndDate { get; set; }

		DateTime StartDate { get; set; }

		string CessationReason { get; set; }

		int Usage { get; set; }
	}
}
