namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The ShareCapital domain collection.
    /// </summary>
    public class ShareCapitalDomainCollection : PeriodEntityCollection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareCapitalDomainCollection"/> class.
        /// </summary>
        public ShareCapitalDomainCollection()
            : this(new PracticeDataSet().CompanyShareCapital)
        {   
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareCapitalDomainCollection"/> class.
        /// </summary>
        /// <param name="companyShareCapitalDataTable">The company share capital data table.</param>
        public ShareCapitalDomainCollection(PracticeDataSet.CompanyShareCapitalDataTable companyShareCapitalDataTable) 
            : base(companyShareCapitalDataTable)
        {
        }

        #endregion

        #region IEntityCollectionBase Members

        /// <summary>
        /// Gets The order that records will be returned in.
        /// For sorted select to return sorted.
        /// </summary>
        /// <value>The default sort order.</value>
        public override string DefaultSortOrder
        {
            get
            {
                // Plain selects on this collection are ordered by the company key.
                return "Company";
            }
        }
        #endregion

        /// <summary>
        /// Uses a custom Data View to filter the list to ShareCapital
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <returns>ShareCapital[] array.</returns>
        public ShareCapital[] Select(string whereClause)
        {
            // The cast holds only while EntityType remains ShareCapital.
            return (ShareCapital[])base.Select(whereClause);
        }

        /// <summary>
        /// Select with sorting.
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <param name="orderBy">The sort order</param>
        /// <returns>ShareCapital[] array.</returns>
        public ShareCapital[] Select(string whereClause, string orderBy)
        {
            return (ShareCapital[])base.Select(whereClause, orderBy);
        }

        /// <summary>
        /// Xpath based filter not implemented
        /// Causes an exception to be thrown.
        /// </summary>
        /// <param name="xpath">The xpath.</param>
        /// <returns>ShareCapital[] array.</returns>
        public ShareCapital[] XQuery(string xpath)
        {
            // Per the summary, this throws.
            return (ShareCapital[])base.XQuery(xpath);
        }

        /// <summary>
        /// Gets the intersection.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>Array of IShareCapital objects</returns>
        public new ShareCapital[] GetIntersection(DateTime date)
        {
            // Entries with a null stored start or end date are not returned.
            return (ShareCapital[])base.GetIntersection(date);            
        }

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>The type of the entity.</value>
        protected override Type EntityType
        {
            get
            {
                // Ties this collection to ShareCapital, so that the typed casts hold.
                return typeof(ShareCapital);
            }
        }
    }
}
