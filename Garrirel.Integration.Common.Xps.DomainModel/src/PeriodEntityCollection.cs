namespace Garrirel.Integration.Common.Xps.DomainModel
{
    using System;
    using System.Data;

    /// <summary>
    /// The PeriodEntityCollection class.
    /// </summary>
    public abstract class PeriodEntityCollection : EntityCollectionBase, IPeriodEntityCollection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PeriodEntityCollection"/> class.
        /// </summary>
        /// <param name="entityDataTable">The entity data table.</param>
        public PeriodEntityCollection(DataTable entityDataTable)
            : base(entityDataTable)
        {
        }

        #endregion

        #region IPeriodEntityCollection Members

        /// <summary>
        /// Gets the intersection.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>Array of IPeriod objects</returns>
        public IPeriod[] GetIntersection(DateTime date)
        {
            string whereClause;

            // The filter compares the stored columns, not the MinValue and MaxValue defaults of
            // the getters, so rows with a null start or end date fail this test and are left out.
            // The date is written in the current culture's format, which the filter expression
            // must be able to parse.
            whereClause = "StartDate <= '" + date.ToString() + "' AND EndDate >= '" + date.ToString() + "'";
            // The results are ordered by StartDate, earliest first, rather than by the
            // collection's default order.
            return (IPeriod[])(object)this.Select(whereClause, "StartDate"); 
        }

        #endregion
    }
}
