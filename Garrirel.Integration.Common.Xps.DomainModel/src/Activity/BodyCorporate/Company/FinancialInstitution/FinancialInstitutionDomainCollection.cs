/*
 * Queries the FinancialInstitution table and returns FinancialInstitution entities, including by
 * EntityID and by a date that falls inside an institution's period. Every method hides an untyped
 * base member and only casts its result. BankAccount.GetBank reaches this class by casting
 * PracticeDomain.FinancialInstitutions to it and filtering on SortCode.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution
{
	using System;
	using System.Collections;
	using System.Xml.XPath;
	using Garrirel.Integration.Common.Xps.DataSetFramework;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DataSets;
	using Hashtable = System.Collections.Hashtable;

	public class FinancialInstitutionDomainCollection : Garrirel.Integration.Common.Xps.DomainModel.PeriodDomainEntityCollection
	{
		/// <summary>
		/// Initializes a new instance of the <tt>FinancialInstitutionDomainCollection</tt> class.
		/// </summary>
		public FinancialInstitutionDomainCollection() : this(new PracticeDataSet().FinancialInstitution)
		{}

		/// <summary>
		/// Initializes a new instance of the <tt>FinancialInstitutionDomainCollection</tt> class.
		/// </summary>
		public FinancialInstitutionDomainCollection(PracticeDataSet.FinancialInstitutionDataTable financialInstitutionDataTable) : base(financialInstitutionDataTable)
		{
		}

		public override string DefaultSortOrder
		{
			get
			{
				// With Select(whereClause) this orders matches by name. For example, if two
				// institutions share sort code 123456, BankAccount.GetBank gets both from
				// "SortCode = 123456" and returns the one whose ActivityName sorts first.
				return "ActivityName";
			}
		}

		public new FinancialInstitution[] Select(string whereClause)
		{
			return (FinancialInstitution[]) base.Select(whereClause);
		}

		public new FinancialInstitution[] Select(string whereClause, string orderBy)
		{
			return (FinancialInstitution[]) base.Select(whereClause, orderBy);
		}

		public new FinancialInstitution[] XQuery(string xpath)
		{
			return (FinancialInstitution[]) base.XQuery(xpath);
		}

		protected override Type EntityType
		{
			get
			{
				return typeof(FinancialInstitution);
			}
		}

		/// <summary>
		/// Matching uses the EntityID column, with single quotes in the ID escaped by the base.
		/// </summary>
		public new FinancialInstitution[] GetDomainEntity(string entityID)
		{
			return (FinancialInstitution[]) base.GetDomainEntity(entityID);
		}

		public new FinancialInstitution[] GetDomainEntity(string[] entityIDs)
		{
			return (FinancialInstitution[]) base.GetDomainEntity(entityIDs);
		}

		/// <summary>
		/// An institution matches when its StartDate and EndDate columns enclose the date. The
		/// results are sorted by EndDate, not by ActivityName.
		/// </summary>
		public new FinancialInstitution[] GetIntersection(DateTime date)
		{
			return (FinancialInstitution[]) base.GetIntersection(date);
		}
	}
}
