/*
 * Presents the member rows of one company or financial institution as ShareMembership entities.
 * They are read from the CompanyMember table of the parent's PracticeDataSet through a relation
 * chosen by the parent's runtime type. Adding a membership only sets its company link to the
 * parent. The date lookups use the base period filter. The second overload searches the
 * memberships active on a date for one that lists a given legal entity among its members.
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

	public class CompanyShareMembershipCollection : PeriodChildEntityCollection, ICompanyShareMembershipCollection
	{
		#region Constructor

        public CompanyShareMembershipCollection(ICompany company)
			: this(company, ((PracticeDataSet)((EntityBase)company).EntityRow.Table.DataSet).CompanyMember){}

		public CompanyShareMembershipCollection (ICompany company, PracticeDataSet.CompanyMemberDataTable companyMemberDataTable)
			: base ((EntityBase) company, companyMemberDataTable){}

		#endregion

		#region ICompanyMemberChildCollection Methods

		public override string ChildEntityTableRelationName
		{
			get 
            {
                if (ParentEntity is Company)
                {
                    return "Company_Member";
                }
                else if (ParentEntity is FinancialInstitution.FinancialInstitution)
                {
                    return "FinancialInstitution_Member";
                }
                // Reached for any ICompany that is neither a Company nor a FinancialInstitution.
                throw new Exception("Unhandled relation for ICompany type: " + ParentEntity.GetType().ToString());
            }
		}
		#endregion

		#region Strongly typed properties & methods

		protected override Type EntityType {get {return typeof (ShareMembership);}}

        /// <summary>
        /// Throws InvalidCastException if the membership does not implement ICompanyMembership.
        /// </summary>
        public void Add(IShareMembership shareMembership)
		{
			((ICompanyMembership)shareMembership).Company = (ICompany)this.ParentEntity;
		}
		#endregion
        
		#region Public overloaded methods
		public new ShareMembership[] ToArray ()
		{
			return (ShareMembership[]) base.ToArray ();
		}
		#endregion

        #region IPeriod Collection Methods

        /// <summary>
		/// Gets entities from the collection based on the day assigned to date param.
		/// </summary>
        /// <param name="date"></param>
        public new IShareMembership[] GetIntersection(DateTime date)
		{
            return (IShareMembership[])base.GetIntersection(date);
		}

		/// <summary>
		/// Gets entities from the collection based on the day assigned to date param.
		/// </summary>
        /// <param name="date"></param>
        /// <param name="legalEntity"></param>
        public IShareMembership GetIntersection(DateTime date, ILegalEntity legalEntity)
		{
            // Returns the first active membership, in the EndDate order from the base query, whose
            // Members include an entity that Equals legalEntity. Returns null when none matches.
            IShareMembership[] shareMemberships = GetIntersection(date);
            foreach (IShareMembership shareMembership in shareMemberships)
            {
                foreach (ILegalEntity leg in shareMembership.Members)
                {
                    if (leg.Equals(legalEntity))
                    {
                        return shareMembership;
                    }
                }
            }
            return null;
		}
		#endregion
	}
}
