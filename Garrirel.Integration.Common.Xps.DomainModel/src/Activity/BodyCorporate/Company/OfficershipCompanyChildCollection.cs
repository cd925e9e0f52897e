namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The officer company child collection.
    /// </summary>
    public class OfficershipCompanyChildCollection : PeriodChildEntityCollection, IOfficershipCompanyChildCollection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficershipCompanyChildCollection"/> class.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="childEntityTableRelationName">Name of the child entity table relation.</param>
        public OfficershipCompanyChildCollection(ICompany company, string childEntityTableRelationName)
            : this(company, childEntityTableRelationName, ((PracticeDataSet)((EntityBase)company).EntityRow.Table.DataSet).CompanyOfficer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficershipCompanyChildCollection"/> class.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="childEntityTableRelationName">Name of the child entity table relation.</param>
        /// <param name="companyOfficerDataTable">The company officer data table.</param>
        public OfficershipCompanyChildCollection(ICompany company, string childEntityTableRelationName, PracticeDataSet.CompanyOfficerDataTable companyOfficerDataTable)
            : base((EntityBase)company, companyOfficerDataTable, childEntityTableRelationName)
        {
        }

        #endregion
        
        #region IPeriodChildEntityCollection Members

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>The type of the entity.</value>
        protected override Type EntityType
        {
            get { return typeof(Officership); }
        }
        #endregion

        #region IOfficershipCompanyChildCollection Members

        /// <summary>
        /// Adds the specified legal entity.
        /// </summary>
        /// <param name="legalEntity">The legal entity.</param>
        public void Add(ILegalEntity legalEntity)
        {
            // Officers added without a type are recorded as OfficerType.Unknown.
            Add(legalEntity, OfficerType.Unknown);
        }

        /// <summary>
        /// Adds the specified legal entity.
        /// </summary>
        /// <param name="legalEntity">The legal entity.</param>
        /// <param name="officerType">Type of the officer.</param>
        public void Add(ILegalEntity legalEntity, OfficerType officerType)
        {
                // A fresh domain is built over the same data set, so the new officership row lands
                // in the table that this collection reads.
                PracticeDomain practiceDomain = new PracticeDomain((PracticeDataSet)EntityCollectionTable.DataSet);
                IOfficership officership = practiceDomain.CreateOfficership();

                // The officer link is set before the company. Both links are stored as keys only,
                // so the legal entity must already be in this data set.
                officership.Officer = legalEntity;
                officership.OfficerType = officerType;
                ((ICompanyMembership)officership).Company = ((ICompany)this.ParentEntity);
        }

        /// <summary>
        /// Gets the officer ship array.
        /// </summary>
        /// <returns>Officership[] array.</returns>
        public new Officership[] ToArray()
        {
            // Relies on the base creating its array with the Officership element type named by
            // EntityType.
            return (Officership[])base.ToArray();
        }

        /// <summary>
        /// Gets the intersection.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>Array of IOfficership objects</returns>
        public new IOfficership[] GetIntersection(DateTime date)
        {
            // Filters by the stored start and end columns, so officerships with a null date are
            // not returned.
            return (IOfficership[])base.GetIntersection(date);            
        }
        #endregion
    }
}
