/*
 * Adds client status to a domain entity through two settable members, a flag and a code. Nothing
 * here ties them together, so no ClientCode is required when IsClient is true, and no particular
 * code value is required when it is false.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel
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
	/// The members its callers use on Company.
	/// </summary>
	public interface IClientEntity : IDomainEntity
	{
		string ClientCode { get; set; }

		bool IsClient { get; set; }
	}
}
