namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The OfficershipOfficerChildCollection class.
    /// </summary>
    public class OfficershipOfficerChildCollection : PeriodChildEntityCollection, IOfficershipOfficerChildCollection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficershipOfficerChildCollection"/> class.
        /// </summary>
        /// <param name="officer">The parent.</param>
        /// <param name="childEntityTableRelationName">Name of the child entity table relation.</param>
        public OfficershipOfficerChildCollection(ILegalEntity officer, string childEntityTableRelationName)
            : this(officer, childEntityTableRelationName, ((PracticeDataSet)((EntityBase)officer).EntityRow.Table.DataSet).CompanyOfficer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficershipOfficerChildCollection"/> class.
        /// </summary>
        /// <param name="officer">The parent.</param>
        /// <param name="childEntityTableRelationName">Name of the child entity table relation.</param>
        /// <param name="companyOfficerDataTable">The company officer data table.</param>
        public OfficershipOfficerChildCollection(ILegalEntity officer, string childEntityTableRelationName, PracticeDataSet.CompanyOfficerDataTable companyOfficerDataTable)
            : base((EntityBase)officer, companyOfficerDataTable, childEntityTableRelationName)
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

        #region IOfficershipOfficerChildCollection Members

        /// <summary>
        /// Adds the specified company.
        /// </summary>
        /// <param name="company">The company.</param>
        public void Add(ICompany company)
        {
            // Officerships added without a type are recorded as OfficerType.Unknown.
            Add(company, OfficerType.Unknown);
        }

        /// <summary>
        /// Adds the specified company.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="officerType">Type of the officer.</param>
        public void Add(ICompany company, OfficerType officerType)
        {
            // The new row is created in the parent's own data set, so it shows up in this
            // collection.
            PracticeDomain practiceDomain = new PracticeDomain((PracticeDataSet)EntityCollectionTable.DataSet);
            IOfficership officership = practiceDomain.CreateOfficership();

            // The parent of this collection is the officer; the company argument supplies the
            // other side of the link.
            officership.Officer = ((ILegalEntity)this.ParentEntity);
            officership.OfficerType = officerType;
            ((ICompanyMembership)officership).Company = company;
        }

        /// <summary>
        /// Gets the officer ship array.
        /// </summary>
        /// <returns>Officership[] array.</returns>
        public new Officership[] ToArray()
        {
            // Depends on EntityType being Officership.
            return (Officership[])base.ToArray();
        }

        /// <summary>
        /// Gets the intersection.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>Array of IOfficership objects</returns>
        public new IOfficership[] GetIntersection(DateTime date)
        {
            // Officerships with a null stored date are excluded by the filter.
            return (IOfficership[])base.GetIntersection(date);            
        }
        #endregion
    }
}
