namespace Garrirel.Integration.Common.Xps.DomainModel 
{
    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using System;
	using System.Data;

	/// <summary>
	/// This class inherits from EntityChildCollectionBase, and exposes all functionality found there.
	/// In addition, extra methods have been added for working with timespans and intersecting with dates using the IPeriod interface method signatures.
	/// </summary>
	public abstract class PeriodChildEntityCollection : EntityChildCollectionBase, IPeriodEntityCollection
	{
		#region IPeriodCollection Constructor Methods

		/// <summary>
		/// Constructor method for a collection of domain entities
		/// </summary>
        /// <param name="parentEntity"></param>
        /// <param name="entityCollectionTable"></param>
		public PeriodChildEntityCollection (EntityBase parentEntity, DataTable entityCollectionTable)
			: this (parentEntity, entityCollectionTable, string.Empty) {}

		/// <summary>
		/// Constructor method for a collection of domain entities
		/// </summary>
        /// <param name="parentEntity"></param>
        /// <param name="entityCollectionTable"></param>
        /// <param name="childEntityTableRelationName"></param>
		public PeriodChildEntityCollection (EntityBase  parentEntity, DataTable entityCollectionTable, string childEntityTableRelationName)
			: base (parentEntity, entityCollectionTable, childEntityTableRelationName) {}

		#endregion

		#region IPeriod Collection Methods

		/// <summary>
		/// Gets entities from the collection based on the day assigned to date param.
		/// </summary>
        /// <param name="date"></param>
        public IPeriod[] GetIntersection(DateTime date)
		{
            // Dates are put into the filter as short date strings, so the comparison depends on
            // the current culture's date format. A null start or end counts as open-ended, and the
            // results come back sorted by EndDate.
            return (IPeriod[])base.Select("(StartDate <= '" + date.ToShortDateString() + "' OR StartDate is null) AND (EndDate >= '" + date.ToShortDateString() + "' OR EndDate is null)", "EndDate");  
		}
		#endregion
	}
}
