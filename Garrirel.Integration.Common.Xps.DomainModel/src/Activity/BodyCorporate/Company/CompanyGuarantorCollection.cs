/*
 * Presents the guarantor rows that belong to one company or financial institution as Guarantor
 * entities. The rows come from the CompanyGuarantor table of the parent's own PracticeDataSet, and
 * the relation used to find the children is chosen from the parent's runtime type. Adding stores
 * nothing in the collection itself. It points the guarantor's company link at the parent, and the
 * guarantor then appears through that relation.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
	using System;
    using System.Data;
	using Garrirel.Integration.Common.Xps.DataSets;
	using Garrirel.Integration.Common.Xps.DomainModel;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
    using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;

	public class CompanyGuarantorCollection : PeriodChildEntityCollection, ICompanyGuarantorCollection
	{
		#region Constructor

        /// <summary>
        /// Requires the company to be an EntityBase whose row sits in a table of a PracticeDataSet.
        /// Either cast fails otherwise.
        /// </summary>
        public CompanyGuarantorCollection(ICompany company)
            : this(company, ((PracticeDataSet)((EntityBase)company).EntityRow.Table.DataSet).CompanyGuarantor) { }

        public CompanyGuarantorCollection(ICompany company, PracticeDataSet.CompanyGuarantorDataTable companyGuarantorDataTable)
            : base((EntityBase)company, companyGuarantorDataTable) { }

        #endregion

        #region Strongly typed properties & methods

        protected override Type EntityType { get { return typeof(Guarantor); } }

        public override string ChildEntityTableRelationName
        {
            get
            {
                // Any ICompany other than Company or FinancialInstitution reaches the throw below.
                if (ParentEntity is Company)
                {
                    return "Company_Guarantor";
                }
                else if (ParentEntity is FinancialInstitution.FinancialInstitution)
                {
                    return "FinancialInstitution_Guarantor";
                }
                throw new Exception("Unhandled relation for ICompany type: " + ParentEntity.GetType().ToString());
            }
        }

        #endregion

        #region Public overloaded methods

        /// <summary>
        /// Throws InvalidCastException if the guarantor does not also implement ICompanyMembership.
        /// </summary>
        public void Add(IGuarantor guarantor)
        {
            ((ICompanyMembership)guarantor).Company = (ICompany)ParentEntity;
        }

        public new Guarantor[] ToArray()
        {
            return (Guarantor[])base.ToArray();
        }
        #endregion

        #region IPeriod Collection Methods

        /// <summary>
		/// Gets entities from the collection based on the day assigned to date param.
		/// </summary>
        /// <param name="date"></param>
        public IGuarantor[] GetIntersection(DateTime date)
        {
            return (IGuarantor[])base.GetIntersection(date);
        }

        #endregion
    }
}
