namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The company shareholder domain collection.
    /// </summary>
    public class ShareHoldingDomainCollection : EntityCollectionBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareHoldingDomainCollection"/> class.
        /// </summary>
        public ShareHoldingDomainCollection()
            : this(new PracticeDataSet().ShareHolding)
        {   
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareHoldingDomainCollection"/> class.
        /// </summary>
        /// <param name="shareHoldingDataTable">The share holding data table.</param>
        public ShareHoldingDomainCollection(PracticeDataSet.ShareHoldingDataTable shareHoldingDataTable)
            : base(shareHoldingDataTable)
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
                // No default order is set, so the rows come back in whatever order the table holds
                // them.
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Uses a custom Data View to filter the list to ShareHolder
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <returns>ShareHolding[] array.</returns>
        public ShareHolding[] Select(string whereClause)
        {
            // The cast holds only while EntityType remains ShareHolding.
            return (ShareHolding[])base.Select(whereClause);
        }

        /// <summary>
        /// Select with sorting.
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <param name="orderBy">The sort order</param>
        /// <returns>ShareHolding[] array.</returns>
        public ShareHolding[] Select(string whereClause, string orderBy)
        {
            return (ShareHolding[])base.Select(whereClause, orderBy);
        }

        /// <summary>
        /// Xpath based filter not implemented
        /// Causes an exception to be thrown.
        /// </summary>
        /// <param name="xpath">The xpath.</param>
        /// <returns>ShareHolding[] array.</returns>
        public ShareHolding[] XQuery(string xpath)
        {
            // Per the summary, this throws rather than returning an empty array.
            return (ShareHolding[])base.XQuery(xpath);
        }

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>The type of the entity.</value>
        protected override Type EntityType
        {
            get
            {
                // Ties this collection to ShareHolding, so that the typed casts hold.
                return typeof(ShareHolding);
            }
        }
    }
}
