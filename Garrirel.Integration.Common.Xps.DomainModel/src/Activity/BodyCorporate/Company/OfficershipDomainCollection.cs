namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The officer domain collection.
    /// </summary>
    public class OfficershipDomainCollection : PeriodEntityCollection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficershipDomainCollection"/> class.
        /// </summary>
        public OfficershipDomainCollection()
            : this(new PracticeDataSet().CompanyOfficer)
        {   
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficershipDomainCollection"/> class.
        /// </summary>
        /// <param name="companyOfficerDataTable">The company officer data table.</param>
        public OfficershipDomainCollection(PracticeDataSet.CompanyOfficerDataTable companyOfficerDataTable) 
            : base(companyOfficerDataTable)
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
                // Plain selects on this collection are ordered by the officer key.
                return "Officer";
            }
        }
        #endregion

        #region IOfficercollection Members

        /// <summary>
        /// Uses a custom Data View to filter the list to Officers
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <returns>Officer[] array.</returns>
        public Officership[] Select(string whereClause)
        {
            // Valid only while EntityType stays Officership.
            return (Officership[])base.Select(whereClause);
        }

        /// <summary>
        /// Select with sorting.
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <param name="orderBy">The sort order</param>
        /// <returns>Officer[] array.</returns>
        public Officership[] Select(string whereClause, string orderBy)
        {
            return (Officership[])base.Select(whereClause, orderBy);
        }

        /// <summary>
        /// Xpath based filter not implemented
        /// Causes an exception to be thrown.
        /// </summary>
        /// <param name="xpath">The xpath.</param>
        /// <returns>Officer[] array.</returns>
        public Officership[] XQuery(string xpath)
        {
            // Per the summary, this throws rather than returning an empty array.
            return (Officership[])base.XQuery(xpath);
        }

        /// <summary>
        /// Gets the intersection.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>Array of IOfficership objects</returns>
        public new Officership[] GetIntersection(DateTime date)
        {
            // Only officerships whose stored dates enclose the date, earliest start first.
            return (Officership[])base.GetIntersection(date);            
        }
        #endregion

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>The type of the entity.</value>
        protected override Type EntityType
        {
            get
            {
                // Ties this collection to Officership, so that the typed casts hold.
                return typeof(Officership);
            }
        }
    }
}
