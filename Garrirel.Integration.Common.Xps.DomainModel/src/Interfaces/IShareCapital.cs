/*
 * Declares a company's share capital over a period: counts authorised and issued, nominal value,
 * currency and date authorised. It is tied to one company and one share class.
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
	/// The members its callers use on ShareCapital.
	/// </summary>
	public interface IShareCapital : ICompanyMembership, IPeriod
	{
		/// <summary>
		/// NumberAuthorisedForIssue, NumberIssued and NumberAuthorised are separate ints, and
		/// nothing here keeps the issued count within the authorised ones.
		/// </summary>
		int NumberAuthorisedForIssue { get; set; }

		int NumberIssued { get; set; }

		decimal NominalValue { get; set; }

		int NumberAuthorised { get; set; }

		DateTime DateAuthorised { get; set; }

		string Currency { get; set; }

		/// <summary>
		/// Marked new to give the company as ICompany, so a call through IShareCapital binds here
		/// rather than to any Company on ICompanyMembership.
		/// </summary>
		new ICompany Company { get; set; }

		IShareClass ShareClass { get; set; }
	}
}
