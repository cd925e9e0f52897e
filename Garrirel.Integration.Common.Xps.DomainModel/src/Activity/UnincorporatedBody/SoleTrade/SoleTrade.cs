/*
 * Wraps a row of the SoleTrade table as a sole trade activity whose proprietor is a person, and
 * adds two typed collections over that table. Scalar properties map null columns to 0, false, an
 * empty string or DateTime.MinValue, and collection properties build a fresh child collection on
 * every read. When their columns are null, StartDate and EndDate fall back to the span of the sole
 * trade's own trades. Proprietor stores the person's DataSetID as a key and reads it back through
 * the row's PersonRow parent. SoleTradeDomainCollection gives typed access to a whole table, while
 * SoleTradeProprietorChildCollection lists one person's sole trades and adds to that list by
 * setting Proprietor.
 */
using System;
using System.Collections.Generic;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
using Garrirel.Integration.Common.Xps.DomainModel.People;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade
{
    #region SoleTrade

    public class SoleTrade : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase, ISoleTrade
	{
		#region Constructors

		/// <summary>
		/// The chained constructor sets EntityRow to the new SoleTrade row first, and then a fresh
		/// GUID string becomes its DataSetID.
		/// </summary>
		public SoleTrade( PracticeDomain practiceDomain )
			: this ( practiceDomain.DomainDataSet.SoleTrade.NewSoleTradeRow() )
		{
			this.DataSetID = Guid.NewGuid().ToString();
		}

		public SoleTrade( PracticeDataSet.SoleTradeRow soleTradeRow )
			: base ( soleTradeRow )
		{}
		#endregion

		#region Private Properties
		/// <summary>
		/// The cast throws if the base holds a row from any other table.
		/// </summary>
		internal new PracticeDataSet.SoleTradeRow EntityRow
		{
			get { return (PracticeDataSet.SoleTradeRow)base.EntityRow; }
			set { base.EntityRow = value; }
		}
		#endregion

        #region ISoleTrade Members

        public Garrirel.Integration.Common.Xps.DomainModel.People.IPerson Proprietor
        {
            get {
                // A non-null Proprietor column is followed to its parent PersonRow, which is
                // wrapped in a new Person on every read; a null column gives null.
                if ( !this.EntityRow.IsProprietorNull () )
                {
                    return new Person ( this.EntityRow.PersonRow );
                }
                else
                {
                    return null;
                }
            }
            // Only the person's DataSetID is stored, so value must implement IDataSetEntity or the
            // cast throws InvalidCastException. A null value throws NullReferenceException when
            // its DataSetID is read.
            set { this.EntityRow.Proprietor = ((Garrirel.Integration.Common.Xps.DomainModel.IDataSetEntity)value).DataSetID ; }
        }

        #endregion

        #region IActivity Members

        public int CharityNumber
        {
            // A null column reads as 0, but writing 0 stores 0. Afterwards, null and 0 look the
            // same here and in the other numeric and flag properties.
            get { return ( this.EntityRow.IsCharityNumberNull () ) ? 0 : this.EntityRow.CharityNumber; }
            set { this.EntityRow.CharityNumber = value; }
        }

        public int VATNumber
        {
            get { return ( this.EntityRow.IsVATNumberNull () ) ? 0 : this.EntityRow.VATNumber; }
            set { this.EntityRow.VATNumber = value; }
        }

        public string ActivityName
        {
            // A null name reads as an empty string, which ToString then returns.
            get { return ( this.EntityRow.IsActivityNameNull () ) ? string.Empty : this.EntityRow.ActivityName; }
            set { this.EntityRow.ActivityName = value; }
        }

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityActivityContactCollection Contacts
        {
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityActivityContactCollection(this); }
        }

        public int DUNSNumber
        {
            get { return ( this.EntityRow.IsDUNSNumberNull () ) ? 0 : this.EntityRow.DUNSNumber; }
            set { this.EntityRow.DUNSNumber = value; }
        }

        public string PrincipalActivity
        {
            get { return ( this.EntityRow.IsPrincipalActivityNull () ) ? string.Empty : this.EntityRow.PrincipalActivity; }
            set { this.EntityRow.PrincipalActivity = value; }
        }

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityAdvisorCollection Advisors
        {
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityAdvisorCollection( this ); }
        }

        public bool IsCharity
        {
            get { return ( this.EntityRow.IsIsCharityNull () ) ? false : this.EntityRow.IsCharity; }
            set { this.EntityRow.IsCharity = value; }
        }

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityTradeCollection Trades
        {
            // Unlike in Partnership, no Trade table is passed in; the one-argument
            // ActivityTradeCollection constructor is used.
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityTradeCollection( this ); }
        }

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityBranchCollection Branches
        {
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityBranchCollection(this); }
        }

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityActivityParentUndertakingCollection ParentUndertakings
        {
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityActivityParentUndertakingCollection( this ); }
        }

		#endregion

		#region	IUnincorporatedBody Members

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IBankAccountCollection BankAccounts
        {
            // Bank accounts are found through the SoleTrade_BankAccount relation.
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.BankAccountChildCollection(this, "SoleTrade_BankAccount");}
        }

        public int NumberOfEmployees
        {
            get { return (this.EntityRow.IsNumberOfEmployeesNull()) ? 0 : this.EntityRow.NumberOfEmployees; }
            set { this.EntityRow.NumberOfEmployees = value; }
        } 
		#endregion

		#region	ITrade Members

		public DateTime EndDate
		{
			get
			{
                // When the EndDate column is null, the value is derived on every read as the
                // latest EndDate among Trades. Trades ending on day 10 and day 20 give day 20, and
                // no trades give DateTime.MaxValue. A stored value always takes precedence over
                // the trades.
                if(this.EntityRow.IsEndDateNull())
                {
                    System.Collections.IEnumerator ie = this.Trades.GetEnumerator();
                    DateTime endDate;

                    // The first trade seeds the running maximum. Every item must be a Trade, or
                    // the cast throws InvalidCastException.
                    if(ie.MoveNext())
                    {
                        Trade t = (Trade)ie.Current;
                        endDate = t.EndDate;

                        while(ie.MoveNext())
                        {
                            t = (Trade)ie.Current;
                            endDate = (t.EndDate > endDate) ? t.EndDate : endDate;
                        }
                    }
                    else
                    {
                        endDate = DateTime.MaxValue;
                    }
                    return endDate;
                }
                else
                {
                    return this.EntityRow.EndDate;
                }
			}
			set { this.EntityRow.EndDate = value; }
		}

		public DateTime StartDate
		{
			get
			{
                // A null column gives the earliest trade StartDate, so trades starting on day 10
                // and day 20 give day 10, and no trades give DateTime.MinValue. With both columns
                // null and no trades, the range is therefore MinValue to MaxValue.
                if(this.EntityRow.IsStartDateNull())
                {
                    System.Collections.IEnumerator ie = this.Trades.GetEnumerator();
                    DateTime startDate;

                    if(ie.MoveNext())
                    {
                        // The first trade seeds the running minimum, so real dates are only
                        // compared with each other.
                        Trade t = (Trade)ie.Current;
                        startDate = t.StartDate;

                        while(ie.MoveNext())
                        {
                            t = (Trade)ie.Current;
                            startDate = (t.StartDate < startDate) ? t.StartDate : startDate;
                        }
                    }
                    else
                    {
                        startDate = DateTime.MinValue;
                    }
                    return startDate;
                }
                else
                {
                    return this.EntityRow.StartDate;
                }
			}
			set { this.EntityRow.StartDate = value; }
		}

		#endregion
        #region IClientEntity Members

		public string ClientCode
		{
            get { return (this.EntityRow.IsClientCodeNull()) ? string.Empty : this.EntityRow.ClientCode; }
            set { this.EntityRow.ClientCode = value; }
		}

		public bool IsClient
		{
            get { return (this.EntityRow.IsIsClientNull()) ? false : this.EntityRow.IsClient; }
            set { this.EntityRow.IsClient = value; }
		}

        #endregion

		#region	IClientEntity Members
		public DateTime DateModified
		{
			get 
			{
				// A null column reads as DateTime.MinValue.
				return (this.EntityRow.IsDateModifiedNull()) ? DateTime.MinValue : this.EntityRow.DateModified;
			}
			set
			{
				this.EntityRow.DateModified = value;
			}
		}

		public string EntityID
		{
			get
			{
				return (this.EntityRow.IsEntityIDNull())? string.Empty : this.EntityRow.EntityID;
			}
			set
			{
				this.EntityRow.EntityID = value;
			}
		}

		public DomainEntityType DomainEntityType
		{
			// The value is fixed for this class and does not read the row.
			get{ return DomainEntityType.SoleTrade;}
		}
		#endregion

        #region IDataSetEntity Members

        public string DataSetID
        {
            // Read with no null fallback. The constructor taking a PracticeDomain fills it with a
            // new GUID string.
            get { return this.EntityRow.DataSetID; }
            set { this.EntityRow.DataSetID = value; }
        }

        #endregion
        #region	IContactableEntity Members

		
		Garrirel.Integration.Common.Xps.DomainModel.Contacts.IEntityContactCollection IContactableEntity.Contacts
		{
			// Returns the same kind of collection as Contacts, typed as IEntityContactCollection
			// for callers going through IContactableEntity.
			get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityActivityContactCollection(this); }
		}
		#endregion
		#region	Genral Members
        public override string ToString()
        {
            return ActivityName;
        }
		#endregion

        
    }
	#endregion
	#region	SoleTradeDomainCollection
	/// <summary>
	/// Typed view over a SoleTrade table. The base does the querying, and each member here casts
	/// its result to SoleTrade or SoleTrade[].
	/// </summary>
	public class SoleTradeDomainCollection : Garrirel.Integration.Common.Xps.DomainModel.PeriodDomainEntityCollection
	{
		#region	Constructors
		
		/// <summary>
		/// Starts over the table of a new, empty PracticeDataSet that is not connected with any
		/// dataset other code holds.
		/// </summary>
		public SoleTradeDomainCollection() : this(new PracticeDataSet().SoleTrade) { return;}

        public SoleTradeDomainCollection(PracticeDataSet.SoleTradeDataTable soleTradeDataTable) 
			: base(soleTradeDataTable){ return;}
		#endregion

		#region	Public Properties	-	Parent Overrides & New
		public SoleTrade[] GetDomainEntity(string entityID)
		{
			return (SoleTrade[])base.GetDomainEntity(entityID);
		}
			
		/// <summary>
		/// Looks a sole trade up by its DataSetID, not by its EntityID.
		/// </summary>
		new public SoleTrade this[string DataSetID]
		{
			get{ return (SoleTrade)base[DataSetID];}
		}

		public override string DefaultSortOrder
		{
			// Sole trades sort by ActivityName, whereas partnerships sort by EntityID.
			get{ return "ActivityName";}
		}
		#endregion
		#region	Public Methods		-	Parent Overrides & New
		/// <summary>
		/// Find all rows in the table that match the filter expression.
		/// </summary>
		public new SoleTrade[] Select(string whereClause)
		{
			return (SoleTrade[])base.Select(whereClause);
		}

		/// <summary>
		/// Find all rows in the table that match the filter expression and order according to the sort expression.
		/// </summary>
		public new SoleTrade[] Select(string whereClause, string orderBy)
		{
			return (SoleTrade[])base.Select(whereClause, orderBy);
		}

		/// <summary>
		/// Runs an xPath expression against the underlying dataset.
		/// </summary>
		public new SoleTrade[] XQuery(string xpath)
		{
			return (SoleTrade[])base.XQuery(xpath);
		}
		#endregion
		#region	Protected Properties			-	Abstract Overrides
		override protected System.Type EntityType
		{
			get{ return typeof(SoleTrade);}
		}
		#endregion

        #region ISoleTradeCollection Members
        

        /// <summary>
        /// Narrows the date query of the period base. The cast needs the base array to have
        /// SoleTrade as its runtime element type.
        /// </summary>
        new public SoleTrade [] GetIntersection( DateTime date )
        {
            return (SoleTrade [])base.GetIntersection( date );
        }

        #endregion
    }
	#endregion

	#region	SoleTradeProprietorChildCollection
	/// <summary>
	/// Lists the sole trades of one person. Unlike the activity collections, the relation name
	/// comes from the caller and goes straight to the base constructor rather than being chosen
	/// from the parent's type.
	/// </summary>
	public class SoleTradeProprietorChildCollection : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityChildCollectionBase, ISoleTradeCollection
	{
		/// <summary>
		/// The parent person must be an EntityBase whose row sits in a PracticeDataSet, or the
		/// casts throw InvalidCastException.
		/// </summary>
		public SoleTradeProprietorChildCollection( IPerson parentPerson, string childEntityTableRelationName ) : this( parentPerson, childEntityTableRelationName, ((PracticeDataSet)((Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase)parentPerson).EntityRow.Table.DataSet).SoleTrade ){}

		public SoleTradeProprietorChildCollection( IPerson parentPerson, string childEntityTableRelationName, PracticeDataSet.SoleTradeDataTable soleTradeDataTable )
			:base( (Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase)parentPerson, soleTradeDataTable, childEntityTableRelationName )
		{
		}

		#region	EntityChildCollectionBase Member
		protected override System.Type EntityType
		{
			get{ return typeof(SoleTrade);}
		}
		#endregion

		#region	ISoleTradeCollection Members
		public void Add( ISoleTrade soleTrade )
		{
			// Adding means setting the sole trade's Proprietor to the parent person. For a
			// SoleTrade, its Proprietor setter then stores the person's DataSetID, so the parent
			// must also implement IDataSetEntity.
			soleTrade.Proprietor = (IPerson)ParentEntity;
		}

		public new SoleTrade[] ToArray()
		{
			// The cast needs the base array to have SoleTrade as its runtime element type.
			return (SoleTrade[])base.ToArray ();
		}
		#endregion
	}
	#endregion
}
