namespace Garrirel.Integration.Common.Xps.DomainModel
{
	using System;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DomainModel;

	public abstract class PeriodDomainEntityCollection : DomainEntityCollection, IPeriodEntityCollection
	{

		#region Constructors

		public PeriodDomainEntityCollection(System.Data.DataTable entityDataTable) : base(entityDataTable)
		{
		}

		#endregion

		#region IPeriodEntityCollection

		public IPeriod[] GetIntersection(DateTime date)
		{
			// Both ends are inclusive, and the date is written as a short date string in the
			// current culture, so its time of day is dropped.
			return (IPeriod[]) this.Select("StartDate <= '" + date.ToShortDateString() + "' AND EndDate >= '" + date.ToShortDateString() + "'", "EndDate");
		}

		#endregion
	}
}
