/*
 * Wraps a CompanyMember row of a PracticeDataSet as a share membership between a company-like
 * entity and its members. The Company column is resolved to a Company or a FinancialInstitution,
 * depending on which related parent row exists. Two nested collections are built fresh from the
 * same dataset on every access. One holds ShareHolding rows and the other Member rows, and each
 * Member row is turned into a Person, Company or FinancialInstitution. A domain collection over
 * the CompanyMember table adds Select, XQuery and GetIntersection overloads that cast the base
 * results to ShareMembership arrays.
 */
using System;
using System.Collections;
using System.Data;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
	/// <summary>
	/// ShareMembership gives the share permits under which an associated Company (or FinancialInstitution) is traded.

	/// It is a relationship class which holds set of ShareHoldings.
	/// </summary>
	public class ShareMembership
		: EntityBase, IShareMembership
	{
		/// <summary>
		/// Creates a detached row from the domain's CompanyMember table; this constructor does not
		/// add it to the table.
		/// </summary>
		public ShareMembership(PracticeDomain practiceDomain) : this(practiceDomain.DomainDataSet.CompanyMember.NewCompanyMemberRow())
		{}

		public ShareMembership(PracticeDataSet.CompanyMemberRow companyMemberRow) : base(companyMemberRow)
		{}

		internal new PracticeDataSet.CompanyMemberRow EntityRow
		{
			get{ return (PracticeDataSet.CompanyMemberRow) base.EntityRow;}
			set{ base.EntityRow = value;}
		}
		
		public ICompany Company
		{
			get
			{
				// The order matters here. A null Company column returns null before any related
				// rows are checked, and a Company parent row is tried before a
				// FinancialInstitution one. A non-null id that matches neither throws.
				if (this.EntityRow.IsCompanyNull())
					return null;
				else if (this.EntityRow.CompanyRow != null)
					return new Company(this.EntityRow.CompanyRow);
				else if (this.EntityRow.FinancialInstitutionRow != null)
					return new FinancialInstitution.FinancialInstitution(this.EntityRow.FinancialInstitutionRow);
				else throw new Exception("Unknown Company type, DataSetID: " + this.EntityRow.Company);
			}
			set
			{
				// Only the DataSetID is stored; the getter works out the concrete type again on
				// each read.
				if (value != null)
					this.EntityRow.Company = value.DataSetID;
				else
					this.EntityRow.SetCompanyNull();
			}
		}

		public DateTime EndDate
		{
			// A null end date reads as DateTime.MaxValue and a null start date as
			// DateTime.MinValue, so an unset bound reads as open on that side.
			get {return (this.EntityRow.IsEndDateNull() ? DateTime.MaxValue : this.EntityRow.EndDate);}
			set {this.EntityRow.EndDate = value;}
		}

		public DateTime StartDate
		{
			get {return (this.EntityRow.IsStartDateNull() ? DateTime.MinValue : this.EntityRow.StartDate);}
			set {this.EntityRow.StartDate = value;}
		}
	
		public decimal Control
		{
			// A null Control reads as 0, so an unset value can't be told apart from an explicit
			// zero.
			get {return (this.EntityRow.IsControlNull() ? 0 : this.EntityRow.Control);}
			set {this.EntityRow.Control = value;}
		}

		public ILegalEntityCollection Members
		{
			// A new collection is built on each access rather than cached.
			get {return new ShareMembershipMemberCollection(this);}
		}

		public IShareMembershipShareHoldingCollection ShareHoldings
		{
			get{return new ShareMembershipShareHoldingCollection(this);}	
		}

		/// <summary>
		/// Provides custom ToString() implementation which delegates call through to the child
		/// Members object
		/// </summary>
		/// <returns>string -the members LegalName as a string</returns>
		public override string ToString()
		{
			return this.Members.ToString(); 
		}


		public class ShareMembershipShareHoldingCollection
			: EntityChildCollectionBase, IShareMembershipShareHoldingCollection
		{
			/// <summary>
			/// Uses the ShareHolding table of the dataset that owns this membership's row. A row
			/// made by NewCompanyMemberRow already has its Table set even before it is added.
			/// </summary>
			public ShareMembershipShareHoldingCollection(ShareMembership parentShareMembership) 
				: this(parentShareMembership, ((PracticeDataSet)parentShareMembership.EntityRow.Table.DataSet).ShareHolding) {}

			public ShareMembershipShareHoldingCollection(ShareMembership parentShareMembership, PracticeDataSet.ShareHoldingDataTable shareHoldingDataTable) 
				: base(parentShareMembership, shareHoldingDataTable) {}

			protected override Type EntityType {get{return typeof(ShareHolding);}}

			public override string ChildEntityTableRelationName {get {return "CompanyMember_ShareHolding";}}

			public void Add(IShareHolding shareHolding)
			{
				// Nothing is inserted. The holding is re-pointed at this membership, which moves
				// it away from any previous one.
				shareHolding.CompanyMembership = (ShareMembership)ParentEntity;
			}

			public new ShareHolding[] ToArray()
			{
				// The cast holds only if the base builds a ShareHolding[] array; an object[] would
				// throw InvalidCastException.
				return (ShareHolding[])base.ToArray();
			}
			
			/// <summary>
			/// Check to see if there is a matching ShareHolding for this ShareClass otherwise
			/// we don't return a ShareHolding
			/// </summary>
			/// <param name="shareClass">An object that implements the IShareClass interface</param>
			/// <returns>An object that implements the IShareHolding interface</returns>
			public IShareHolding GetIntersection(IShareClass shareClass) 
			{
				foreach (IShareHolding shareHolding in this)
				{
					// Returns the first holding whose ShareClass equals the argument. Holdings
					// with no share class are skipped, and null comes back when nothing matches.
					if (shareHolding.ShareClass != null && shareHolding.ShareClass.Equals(shareClass)) 
						return shareHolding;
				}

				return null;
			}
		}
		
		public class ShareMembershipMemberCollection
			: EntityChildCollectionBase, ILegalEntityCollection
		{
			public ShareMembershipMemberCollection(ShareMembership parentShareMembership) 
				: this(parentShareMembership, ((PracticeDataSet)parentShareMembership.EntityRow.Table.DataSet).Member) {}

			/// <summary>
			/// This constructor doesn't pass the parent and table to a base constructor, so it sets
			/// the base fields directly.
			/// </summary>
			public ShareMembershipMemberCollection(ShareMembership parentShareMembership, PracticeDataSet.MemberDataTable memberDataTable) 
			{
				this.parentEntity	=	parentShareMembership;
				this.entityCollectionTable	=	memberDataTable;
			}

			/// <summary>
			/// Walks a fixed array of Member rows and builds each entity only when Current is read.
			/// </summary>
			private class LegalEntityEnumerator : IEnumerator
			{
				/// <summary>
				/// Starts before the first row, so MoveNext must be called before Current.
				/// </summary>
				int index = -1;
				PracticeDataSet.MemberRow[] currentDataRows;

				public LegalEntityEnumerator(PracticeDataSet.MemberRow[] memberDataRows)
				{
					this.currentDataRows = memberDataRows;
				}

				public void Reset() {index = -1;}

				public object Current
				{
					get
					{
						PracticeDataSet.MemberRow memberRow = this.currentDataRows[this.index];
						// A null member id gives a null element rather than an exception. After
						// that, Person is tried before Company and Company before
						// FinancialInstitution.
						if (memberRow.IsMember_ColumnNull()) 
							return null;

						if (memberRow.PersonRow != null) 
							return new People.Person(memberRow.PersonRow);

						if (memberRow.CompanyRow != null) 
							return new Company(memberRow.CompanyRow);

						if (memberRow.FinancialInstitutionRow != null) 
							return new FinancialInstitution.FinancialInstitution(memberRow.FinancialInstitutionRow);

						throw new InvalidOperationException("Unsupported company member type, DataSetID: " + memberRow.Member_Column);
					}
				}

				public bool MoveNext()
				{
					// Advances only while a row remains. With 3 rows, index goes 0, 1, 2; the
					// fourth call returns false and leaves index at 2.
					if (this.currentDataRows.Length-1 > this.index) 
					{
						this.index++;
						return true;
					}
					return false;
				}
			}

			/// <summary>
			/// Sort column used by the one-argument Select.
			/// </summary>
			public string DefaultSortOrder{ get{return "Member";}}

			public new object[] ToArray()
			{
				return base.ToArray();
			}

			public new object[] Select(string whereClause)
			{
				return Select(whereClause, this.DefaultSortOrder);
			}

			public new object[] Select(string whereClause, string orderBy)
			{
				return base.Select(whereClause, orderBy);
				}

			/// <summary>
			/// Declared as EntityBase because a member can be a Person, a Company or a
			/// FinancialInstitution.
			/// </summary>
			protected override Type EntityType {get{return typeof(EntityBase);}}

			public override string ChildEntityTableRelationName {get {return "CompanyMember_Member";}}

			public new void Add(object entity)
			{
				// Arguments that aren't ILegalEntity are ignored without error.
				if (entity is ILegalEntity)
					this.Add((ILegalEntity) entity);
			}

			public void Add(ILegalEntity member)
			{
				PracticeDataSet.MemberRow memberRow = ((PracticeDataSet.MemberDataTable)EntityCollectionTable).NewMemberRow();
				memberRow.Member_Column = member.DataSetID;
				// The parent link is set before AddMemberRow, so the row joins the table already
				// tied to this membership.
				memberRow.CompanyMemberRow = (PracticeDataSet.CompanyMemberRow) this.ParentEntity.EntityRow;
				((PracticeDataSet)EntityCollectionTable.DataSet).Member.AddMemberRow(memberRow);
			}

			public override IEnumerator GetEnumerator()
			{
				// DataTable.Select builds its array through the typed table's NewRowArray, so the
				// cast to MemberRow[] holds. Deleted rows are left out by the row-state filter,
				// and no sort order is applied.
				return new LegalEntityEnumerator((PracticeDataSet.MemberRow[])
					this.EntityCollectionTable.Select(this.Filter, "",DataViewRowState.CurrentRows|DataViewRowState.Added));}
		}
	}

	/// <summary>
	/// Base class pre-populated 
	/// </summary>
	public class ShareMembershipDomainCollection : PeriodEntityCollection
	{
		/// <summary>
		/// Works over the CompanyMember table of a new, empty PracticeDataSet.
		/// </summary>
		public ShareMembershipDomainCollection() : this(new PracticeDataSet().CompanyMember) {}

		public ShareMembershipDomainCollection(PracticeDataSet.CompanyMemberDataTable shareMembershipDataTable)
			: base(shareMembershipDataTable) {}

		/// <summary>
		/// Single-argument Select calls sort by the Company column.
		/// </summary>
		public override string DefaultSortOrder {get {return "Company";}}
		
		public new ShareMembership[] Select(string whereClause)
		{
			// Each typed wrapper here casts the base result, which succeeds only when the base
			// returns a ShareMembership[] array.
			return (ShareMembership[])base.Select(whereClause);
		}

		public new ShareMembership[] Select(string whereClause, string orderBy)
		{
			return (ShareMembership[])base.Select(whereClause, orderBy);
		}

		public new ShareMembership[] XQuery(string xpath)
		{
			return (ShareMembership[])base.XQuery(xpath);
		}
			
		public new ShareMembership[] GetIntersection(DateTime date) 
		{
			return (ShareMembership[])base.GetIntersection(date);
		}
	
		protected override Type EntityType {get{return typeof(ShareMembership);}}
	}
}
