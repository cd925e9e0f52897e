namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The guarantor domain collection.
    /// </summary>
    public class GuarantorDomainCollection : PeriodEntityCollection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GuarantorDomainCollection"/> class.
        /// </summary>
        public GuarantorDomainCollection()
            : this(new PracticeDataSet().CompanyGuarantor)
        {   
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GuarantorDomainCollection"/> class.
        /// </summary>
        /// <param name="companyGuarantorDataTable">The company guarantor data table.</param>
        public GuarantorDomainCollection(PracticeDataSet.CompanyGuarantorDataTable companyGuarantorDataTable) 
            : base(companyGuarantorDataTable)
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

        #region IGuarantorDomainCollection Members

        /// <summary>
        /// Uses a custom Data View to filter the list to Guarantors
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <returns>Guarantor[] array.</returns>
        public Guarantor[] Select(string whereClause)
        {
            // The cast relies on the base building the array with the element type given by
            // EntityType; changing EntityType would make this cast fail at run time.
            return (Guarantor[])base.Select(whereClause);
        }

        /// <summary>
        /// Select with sorting.
        /// </summary>
        /// <param name="whereClause">The filter.</param>
        /// <param name="orderBy">The sort order</param>
        /// <returns>Guarantor[] array.</returns>
        public Guarantor[] Select(string whereClause, string orderBy)
        {
            return (Guarantor[])base.Select(whereClause, orderBy);
        }

        /// <summary>
        /// Xpath based filter not implemented
        /// Causes an exception to be thrown.
        /// </summary>
        /// <param name="xpath">The xpath.</param>
        /// <returns>Guarantor[] array.</returns>
        public Guarantor[] XQuery(string xpath)
        {
            // Per the summary, this throws rather than returning an empty array.
            return (Guarantor[])base.XQuery(xpath);
        }

        /// <summary>
        /// Gets the intersection.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>Array of IGuarantor objects</returns>
        public new Guarantor[] GetIntersection(DateTime date)
        {
            // Same period filter as the base: only rows whose stored dates enclose the given date,
            // earliest start first.
            return (Guarantor[])base.GetIntersection(date);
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
                // Ties this collection to Guarantor, so that the typed casts in the Select methods
                // hold.
                return typeof(Guarantor);
            }
        }
    }
}
