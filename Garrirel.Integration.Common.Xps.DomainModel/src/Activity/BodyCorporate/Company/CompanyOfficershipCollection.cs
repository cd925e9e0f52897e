/*
 * Presents the officer rows of one company or financial institution as Officership entities. They
 * are read from the CompanyOfficer table of the parent's PracticeDataSet through a relation picked
 * by the parent's runtime type. New officerships are made through a PracticeDomain over that same
 * dataset and filled in with the officer and officer type. Setting their company link to the
 * parent is what makes them members of this collection.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;
    using System.Data;
    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;
    using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;

	public class CompanyOfficershipCollection : PeriodChildEntityCollection, ICompanyOfficershipCollection
	{
		#region Constructor

        public CompanyOfficershipCollection(ICompany company)
            : this(company, ((PracticeDataSet)((EntityBase)company).EntityRow.Table.DataSet).CompanyOfficer) { }

		public CompanyOfficershipCollection (ICompany company, PracticeDataSet.CompanyOfficerDataTable companyOfficerDataTable)
			: base ((EntityBase) company, companyOfficerDataTable){}

        #endregion

        #region Strongly typed properties & methods

        protected override Type EntityType { get { return typeof(Officership); } }

        /// <summary>
		/// The name of the child entity relation
		/// </summary>
        public override string ChildEntityTableRelationName
        {
            get
            {
                if (ParentEntity is Company)
                {
                    return "Company_Officer";
                }
                else if (ParentEntity is FinancialInstitution.FinancialInstitution)
                {
                    return "FinancialInstitution_Officer";
                }
                // Reached for any ICompany that is neither a Company nor a FinancialInstitution.
                throw new Exception("Unhandled relation for ICompany type: " + ParentEntity.GetType().ToString());
            }
        }


		#endregion

        #region Public overloaded methods

        /// <summary>
        /// Defaults the officer type to OtherOfficer. Call the two-argument overload to give a
        /// specific role.
        /// </summary>
        public void Add(ILegalEntity legalEntity)
        {
            Add(legalEntity, OfficerType.OtherOfficer);
        }

        public new Officership[] ToArray()
        {
            return (Officership[])base.ToArray();
        }

        public void Add(ILegalEntity legalEntity, OfficerType officerType)
        {
            // Wraps the dataset that holds this collection's table, so the new officership is
            // created in the same PracticeDataSet as its parent.
            PracticeDomain domain = new PracticeDomain((PracticeDataSet)this.EntityCollectionTable.DataSet);
            // After its officer and type are set, the created officership is cast to
            // ICompanyMembership to link it to the parent. That cast fails if the created object
            // does not implement that interface.
            IOfficership officership = domain.CreateOfficership();
            officership.Officer = legalEntity;
            officership.OfficerType = officerType;
            ((ICompanyMembership)officership).Company = (ICompany)ParentEntity;
        }
        #endregion

        #region IPeriodEntityCollection Members

        /// <summary>
        /// Gets the last (ie most recent) entity within each effective period specified for the date.
        /// </summary>
        /// <param name="date"></param>
        public IOfficership[] GetIntersection(DateTime date)
        {
            return (IOfficership[])base.GetIntersection(date);
        }
        #endregion
    }
}
