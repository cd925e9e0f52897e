/*
 * One office held in a company, dated through IPeriod. It holds the officer as an ILegalEntity,
 * the company, an OfficerType with a read-only ValueStatus partner, three role flags, a
 * description and a cessation reason. IsChair, IsChiefExecutive and IsExecutive are independent
 * booleans, so nothing here stops one officer from holding several of them at once. Company is
 * re-declared with new and typed ICompany.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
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
	/// The members its callers use on Officership.
	/// </summary>
	public interface IOfficership : ICompanyMembership, IPeriod
	{
		OfficerType OfficerType { get; set; }

		ValueStatus OfficerType_ValueStatus { get; }

		bool IsChair { get; set; }

		bool IsChiefExecutive { get; set; }

		bool IsExecutive { get; set; }

		ILegalEntity Officer { get; set; }

		string CessationReason { get; set; }

		string Description { get; set; }

		new ICompany Company { get; set; }
	}
}
