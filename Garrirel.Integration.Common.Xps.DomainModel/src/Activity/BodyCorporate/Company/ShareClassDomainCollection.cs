namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The ShareClass domain collection.
    /// </summary>
    public class ShareClassDomainCollection : DataSetEntityCollection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareClassDomainCollection"/> class.
        /// </summary>
        public ShareClassDomainCollection()
            : this(new PracticeDataSet().CompanyShareClass)
        {   
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareClassDomainCollection"/> class.
        /// </summary>
        /// <param name="companyShareClassDataTable">The company share class data table.</param>
        public ShareClassDomainCollection(PracticeDataSet.CompanyShareClassDataTable companyShareClassDataTable) 
            : base(companyShareClassDataTable)
        {
        }

        #endregion

        #region IEntityCollectionBase Members

        /// <summary>
        /// Gets ShareClass with the specified data set ID.
        /// </summary>
        /// <value>The share class.</value>
        public new ShareClass this[string DataSetID]
        {
            // Looks the class up by its DataSetID key; the cast assumes the base builds entities
            // of the ShareClass type.
            get { return (ShareClass)base[DataSetID]; }
        }

        /// <summary>
        /// Gets The order that records will be returned in.
        /// For sorted select to return sorted.
        /// </summary>
        /// <value>The default sort order.</value>
        public override string DefaultSortOrder
        {
            get
            {
                // Plain selects on this collection are ordered by share class name.
                return "Name";
            }
        }
        #endregion

        /// <summary>
        /// Uses a custom Data View to filter the list to ShareClass
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <returns>ShareClass[] array.</returns>
        public ShareClass[] Select(string whereClause)
        {
            // Valid only while EntityType stays ShareClass.
            return (ShareClass[])base.Select(whereClause);
        }

        /// <summary>
        /// Select with sorting.
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <param name="orderBy">The sort order</param>
        /// <returns>ShareClass[] array.</returns>
        public ShareClass[] Select(string whereClause, string orderBy)
        {
            return (ShareClass[])base.Select(whereClause, orderBy);
        }

        /// <summary>
        /// Xpath based filter not implemented
        /// Causes an exception to be thrown.
        /// </summary>
        /// <param name="xpath">The xpath.</param>
        /// <returns>ShareClass[] array.</returns>
        public ShareClass[] XQuery(string xpath)
        {
            // Per the summary, this throws.
            return (ShareClass[])base.XQuery(xpath);
        }

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>The type of the entity.</value>
        protected override Type EntityType
        {
            get
            {
                // Ties this collection to ShareClass, so that the typed casts hold.
                return typeof(ShareClass);
            }
        }
    }
}
