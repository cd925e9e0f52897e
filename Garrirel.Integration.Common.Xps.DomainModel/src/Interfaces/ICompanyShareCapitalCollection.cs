/*
 * Typed list of a company's share-capital records, built on the period-entity collection, with
 * typed results for adding, listing, date lookup and text filtering. GetIntersection takes a
 * single date and Select takes a where-clause string; both return IShareCapital arrays.
 * GetShareClasses returns IShareClass items rather than share-capital records.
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
	/// The members its callers use on CompanyShareCapitalCollection.
	/// </summary>
	public interface ICompanyShareCapitalCollection : IPeriodEntityCollection
	{
		new void Add(IShareCapital shareCapital);

		ShareCapital[] ToArray();

		new IShareCapital[] GetIntersection(DateTime date);

		new IShareCapital[] Select(string whereClause);

		IShareClass[] GetShareClasses();
	}
}
