/*
 * Queries every row of a BankAccount table and returns them as BankAccount entities.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution
{
	using System;
	using System.Xml.XPath;
	using Garrirel.Integration.Common.Xps.DataSetFramework;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DataSets;
	using DomainModel = Garrirel.Integration.Common.Xps.DomainModel;
	using Hashtable = System.Collections.Hashtable;

	public class BankAccountDomainCollection : DomainModel.EntityCollectionBase
	{
		/// <summary>
		/// The fresh PracticeDataSet starts empty and shares no rows with any other domain.
		/// </summary>
		public BankAccountDomainCollection() : this(new PracticeDataSet().BankAccount)
		{}

		public BankAccountDomainCollection(PracticeDataSet.BankAccountDataTable bankAccountDataTable)
			: base(bankAccountDataTable)
		{
		}

		public override string DefaultSortOrder
		{
			get
			{
				// EntityCollectionBase.Select(whereClause) uses this value, so unsorted queries
				// come back ordered by account number.
				return "AccountNumber";
			}
		}

		/// <summary>
		/// Hides the untyped Select and casts its result, so callers get BankAccount[] directly.
		/// </summary>
		public new BankAccount[] Select(string whereClause)
		{
			return (BankAccount[]) base.Select(whereClause);
		}

		public new BankAccount[] Select(string whereClause, string orderBy)
		{
			return (BankAccount[]) base.Select(whereClause, orderBy);
		}

		public new BankAccount[] XQuery(string xpath)
		{
			return (BankAccount[]) base.XQuery(xpath);
		}

		protected override Type EntityType
		{
			get
			{
				return typeof (BankAccount);
			}
		}
	}
}
