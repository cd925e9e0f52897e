/*
 * Presents the share capital rows of one company or financial institution as ShareCapital
 * entities. They are read from the CompanyShareCapital table of the parent's PracticeDataSet
 * through a relation chosen by the parent's runtime type. The date queries build on the base
 * GetIntersection, which returns rows whose StartDate and EndDate span the date, ordered by
 * EndDate, with a null bound counting as open. They then keep one entry per share class. Adding a
 * share capital only sets its company to the parent.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
	using System;
	using System.Collections;
    using System.Data;
	using Garrirel.Integration.Common.Xps.DataSets;
	using Garrirel.Integration.Common.Xps.DomainModel;
    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
    using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;

	public class CompanyShareCapitalCollection : PeriodChildEntityCollection, ICompanyShareCapitalCollection
	{
		#region Constructors

        public CompanyShareCapitalCollection(ICompany company)
            : this(company, ((PracticeDataSet)((EntityBase)company).EntityRow.Table.DataSet).CompanyShareCapital) { }

		public CompanyShareCapitalCollection (ICompany company, PracticeDataSet.CompanyShareCapitalDataTable companyShareCapitalDataTable)
			: base ((EntityBase) company, companyShareCapitalDataTable){}

		#endregion

        #region ICompanyMemberChildCollection Methods

        public override string ChildEntityTableRelationName
        {
            get
            {
                if (ParentEntity is Company)
                {
                    return "Company_ShareCapital";
                }
                else if (ParentEntity is FinancialInstitution.FinancialInstitution)
                {
                    return "FinancialInstitution_ShareCapital";
                }
                throw new Exception("Unhandled relation for ICompany type: " + ParentEntity.GetType().ToString());
            }
        }
         #endregion
        
        #region Strongly typed properties & methods

        protected override Type EntityType { get { return typeof(ShareCapital); } }


        public void Add(IShareCapital shareCapital)
        {
            shareCapital.Company = (ICompany)ParentEntity;
        }

        #endregion

        #region Public overloaded methods
        public new ShareCapital[] ToArray()
        {
            return (ShareCapital[])base.ToArray();
        }

        /// <summary>
        /// Keeps the first row met for each share class in the EndDate-ordered result and drops
        /// later ones. Classes are compared with Equals through ArrayList.Contains. For example,
        /// active rows A1 (class A), B1 (class B) and A2 (class A), in that order, give A1 and B1.
        /// </summary>
        public new IShareCapital[] GetIntersection(DateTime date)
        {
            System.Collections.ArrayList newShareClasses = new System.Collections.ArrayList();
            System.Collections.ArrayList newIShareCapitals = new System.Collections.ArrayList();
            IShareCapital[] tempIShareCapitals = (IShareCapital[])base.GetIntersection(date);
            
            foreach (IShareCapital shareCapital in tempIShareCapitals)
            {
                if (!newShareClasses.Contains(shareCapital.ShareClass))
                {
                    newShareClasses.Add(shareCapital.ShareClass);
                    newIShareCapitals.Add(shareCapital);
                }
            }
            return (IShareCapital[])newIShareCapitals.ToArray(typeof(IShareCapital));                    
        }

        /// <summary>
        /// Returns null when no active row has the class. A null shareClass throws
        /// NullReferenceException as soon as one active row exists.
        /// </summary>
        public IShareCapital GetIntersection(DateTime date, IShareClass shareClass)
        {
            IShareCapital[] shareCapitals = GetIntersection(date);
            foreach (IShareCapital shareCapital in shareCapitals)
            {
                if (shareClass.Equals(shareCapital.ShareClass))
                {
                    return shareCapital;
                }
            }
            return null;
        }

        public new IShareCapital[] Select(string whereClause)
        {
            // Passes an empty order string to the two-argument base overload.
            return (IShareCapital[])base.Select(whereClause, string.Empty);
        }

        /// <summary>
        /// Scans every row regardless of date and skips null classes and duplicates. Classes are
        /// returned in the order first seen.
        /// </summary>
        public IShareClass[] GetShareClasses()
        {
            ArrayList result = new ArrayList();
            
            foreach (IShareCapital shareCapital in this)
            {
                IShareClass shareClass = shareCapital.ShareClass;
                if (shareClass != null && !result.Contains(shareClass))
                {
                    result.Add(shareClass);
                }
            }
            return (IShareClass[])result.ToArray(typeof(IShareClass));
        }
        #endregion
    }
}
