/*
 * Wraps a PracticeDataSet Company table as a queryable set of Company entities, narrowing each
 * inherited query result to Company[]. The parameterless constructor builds a fresh
 * PracticeDataSet, so that collection starts from its own new table rather than from any existing
 * domain's data. Lookups by entity ID, DataSet ID, filter, XPath and date all run in the base
 * class. This type only supplies the entity type and the default ActivityName sort.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;
    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

	public class CompanyDomainCollection : PeriodDomainEntityCollection
	{
		#region constructors

		public CompanyDomainCollection () : this (new PracticeDataSet ().Company) {}

		public CompanyDomainCollection (PracticeDataSet.CompanyDataTable companyDataTable)
			: base (companyDataTable) {}

		#endregion

        #region Public overloaded methods

        /// <summary>
        /// The array casts here and in the methods below succeed only when the base returns an
        /// array whose runtime element type is Company. An object[] that merely holds Company items
        /// would fail the cast.
        /// </summary>
        public new Company[] GetDomainEntity(string entityID)
        {
            return (Company[]) base.GetDomainEntity(entityID);
        }

		#endregion

        #region Indexer On Collection
        
        /// <summary>
		/// gets a Company from the Hashtable by datasetid
		/// </summary>
		public new Company this[string DataSetID]
		{
            get { return (Company)base[DataSetID]; }
		}

		#endregion

        #region AbstractBaseCollectionNoGetDomainEntity derived methods

		public override string DefaultSortOrder {get { return "ActivityName"; }}

		public new Company[] Select (string whereClause)
		{
			return (Company[]) base.Select (whereClause);
		}

        public new Company[] Select(string whereClause, string orderBy)
		{
			return (Company[]) base.Select (whereClause, orderBy);
		}

		public new Company[] XQuery (string xpath)
		{
			return (Company[]) base.XQuery (xpath);
		}

		protected override Type EntityType {get {return typeof (Company);}}

		#endregion

        #region new members

        /// <summary>
        /// Gets the last (ie most recent) entity within each effective period specified for the date.
		/// </summary>
        /// <param name="date"></param>
		/// <returns></returns>
        public new Company[] GetIntersection(DateTime date)
		{
            return (Company[])base.GetIntersection(date);
        }

        #endregion
    }
}
