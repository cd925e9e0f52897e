/*
 * Wraps a row of the UnincorporatedPartnership table as a partnership activity entity, and offers
 * a typed collection over that table. Each scalar property reads and writes one column of the row,
 * mapping a null column to 0, false, an empty string or DateTime.MinValue. Each collection
 * property builds a fresh child collection on every access, and that collection finds related rows
 * through the dataset. When their columns are null, StartDate and EndDate fall back to the
 * earliest start and the latest end among the partnership's trades. PartnershipDomainCollection
 * casts the results of its period-aware base into Partnership arrays and fixes the sort order and
 * entity type the base uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership
{
	#region Partnership
	public class Partnership : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase, IPartnership
	{
		#region Constructors

		/// <summary>
		/// The chained constructor runs first, so EntityRow already holds the new row when a fresh
		/// GUID string is written as its DataSetID.
		/// </summary>
		public Partnership( PracticeDomain practiceDomain )
			: this ( practiceDomain.DomainDataSet.UnincorporatedPartnership.NewUnincorporatedPartnershipRow() )
		{
			this.DataSetID = Guid.NewGuid().ToString();
		}

		public Partnership( PracticeDataSet.UnincorporatedPartnershipRow partnershipRow )
			: base ( partnershipRow )
		{}
		#endregion

		#region Private Properties
		/// <summary>
		/// Hides the base property with the typed row. The cast throws if the base holds a row from
		/// any other table.
		/// </summary>
		internal new PracticeDataSet.UnincorporatedPartnershipRow EntityRow
		{
			get { return (PracticeDataSet.UnincorporatedPartnershipRow)base.EntityRow; }
			set { base.EntityRow = value; }
		}
		#endregion

        #region IPartnership Members

        /// <summary>
        /// Each read builds a new collection over the UnincorporatedPartnership_GeneralPartner
        /// relation; nothing is cached on the entity.
        /// </summary>
        public IGeneralPartnerPartnershipCollection Partners
        {
            get
            {
                return new GeneralPartnerPartnershipChildCollection(this, "UnincorporatedPartnership_GeneralPartner");
            }
        }

        #endregion

        #region IActivity Members

        /// <summary>
        /// A null column reads as 0, but writing 0 stores 0 rather than null. After a write, this
        /// property cannot tell the two apart, and the same holds for the other numeric and flag
        /// properties.
        /// </summary>
        public int CharityNumber
        {
            get { return (this.EntityRow.IsCharityNumberNull()) ? 0 : this.EntityRow.CharityNumber; }
            set { this.EntityRow.CharityNumber = value; }
        }

        public int VATNumber
        {
            get { return (this.EntityRow.IsVATNumberNull()) ? 0 : this.EntityRow.VATNumber; }
            set { this.EntityRow.VATNumber = value; }
        }

        public string ActivityName
        {
            // A null name reads as an empty string, which is also what ToString returns in that
            // case.
            get { return (this.EntityRow.IsActivityNameNull()) ? string.Empty : this.EntityRow.ActivityName; }
            set { this.EntityRow.ActivityName = value; }
        }

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityActivityContactCollection Contacts
        {
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityActivityContactCollection(this); }
        }

        public int DUNSNumber
        {
            get { return (this.EntityRow.IsDUNSNumberNull()) ? 0 : this.EntityRow.DUNSNumber; }
            set { this.EntityRow.DUNSNumber = value; }
        }

        public string PrincipalActivity
        {
            get { return (this.EntityRow.IsPrincipalActivityNull()) ? string.Empty : this.EntityRow.PrincipalActivity; }
            set { this.EntityRow.PrincipalActivity = value; }
        }

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityAdvisorCollection Advisors
        {
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityAdvisorCollection( this ); }
        }

        public bool IsCharity
        {
            get { return (this.EntityRow.IsIsCharityNull()) ? false : this.EntityRow.IsCharity; }
            set { this.EntityRow.IsCharity = value; }
        }

        public Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityTradeCollection Trades
        {
            // Unlike in SoleTrade, the Trade table is passed in explicitly, taken from the dataset
            // of this partnership's row.
            get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityTradeCollection( this, ((PracticeDataSet)this.EntityRow.Table.DataSet).Trade ); }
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
        public IBankAccountCollection BankAccounts
        {
            get
            {
                // Bank accounts are found through the UnincorporatedPartnership_BankAccount
                // relation.
                return new BankAccountChildCollection(this, "UnincorporatedPartnership_BankAccount");
            }
        }

        public int NumberOfEmployees
        {
            get { return (this.EntityRow.IsNumberOfEmployeesNull()) ? 0 : this.EntityRow.NumberOfEmployees; }
            set { this.EntityRow.NumberOfEmployees = value; }
        } 
		#endregion

		#region	IClientEntity Members
        public DateTime DateModified
        {
            // A null column reads as DateTime.MinValue.
            get { return (this.EntityRow.IsDateModifiedNull()) ? DateTime.MinValue : this.EntityRow.DateModified; }
            set { this.EntityRow.DateModified = value; }
        }

        public string EntityID
        {
            get { return (this.EntityRow.IsEntityIDNull()) ? string.Empty : this.EntityRow.EntityID; }
            set { this.EntityRow.EntityID = value; }
        }

        public DomainEntityType DomainEntityType
        {
            // The value is fixed for this class and does not read the row.
            get { return DomainEntityType.Partnership; }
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

        #region IDataSetEntity Members

        public string DataSetID
        {
            // Read straight from the row with no null fallback. The constructor taking a
            // PracticeDomain fills it with a new GUID string.
            get { return this.EntityRow.DataSetID; }
            set { this.EntityRow.DataSetID = value; }
        }

        #endregion

        #region IActivity Members

        public string UniqueTaxReference
        {
            get { return (this.EntityRow.IsUniqueTaxReferenceNull()) ? string.Empty : this.EntityRow.UniqueTaxReference; }
            set { this.EntityRow.UniqueTaxReference = value; }
        }

        /// <summary>
        /// When the EndDate column is null, the value is derived on every read by walking Trades
        /// and keeping the latest trade EndDate. Trades ending on day 10 and day 20 give day 20,
        /// and no trades give DateTime.MaxValue, so the activity reads as open-ended. A stored
        /// column value always takes precedence over the trades.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                if(this.EntityRow.IsEndDateNull())
                {
                    System.Collections.IEnumerator ie = this.Trades.GetEnumerator();
                    DateTime endDate;

                    // The first trade seeds the running maximum, so real dates are only ever
                    // compared with each other. Each item must be a Trade, or the cast throws.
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

        /// <summary>
        /// Works like EndDate in reverse. A null column gives the earliest trade StartDate, so
        /// trades starting on day 10 and day 20 give day 10, and no trades give DateTime.MinValue.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                if(this.EntityRow.IsStartDateNull())
                {
                    System.Collections.IEnumerator ie = this.Trades.GetEnumerator();
                    DateTime startDate;

                    if(ie.MoveNext())
                    {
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
            set{ this.EntityRow.StartDate = value; }
        }
		#endregion
		#region	IContactableEntity Members

		/// <summary>
		/// This explicit implementation returns the same kind of collection as Contacts, typed as
		/// IEntityContactCollection for callers going through IContactableEntity.
		/// </summary>
		Garrirel.Integration.Common.Xps.DomainModel.Contacts.IEntityContactCollection IContactableEntity.Contacts
		{
			get { return new Garrirel.Integration.Common.Xps.DomainModel.Activity.ActivityActivityContactCollection( this );}
		}
		#endregion

		#region	INonLegalEntity Members

		public IGeneralPartnerOwnerCollection Partnerships
		{
			get 
			{
				// Follows the UnincorporatedPartnershipIsPartner_GeneralPartner relation, which is
				// a different link from the one Partners follows.
				return new GeneralPartnerOwnerChildCollection(this, "UnincorporatedPartnershipIsPartner_GeneralPartner");
			}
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
	#region	PartnershipDomainCollection
	/// <summary>
	/// Typed view over an UnincorporatedPartnership table. The base does the querying, and each
	/// member here casts its result to Partnership or Partnership[].
	/// </summary>
	public class PartnershipDomainCollection : Garrirel.Integration.Common.Xps.DomainModel.PeriodDomainEntityCollection
	{
		#region	Constructors
		
		/// <summary>
		/// Starts over the table of a new, empty PracticeDataSet that is not connected with any
		/// dataset other code holds.
		/// </summary>
		public PartnershipDomainCollection() : this(new PracticeDataSet().UnincorporatedPartnership) { return;}

		public PartnershipDomainCollection(PracticeDataSet.UnincorporatedPartnershipDataTable unincorporatedPartnershipDataTable) 
			: base(unincorporatedPartnershipDataTable){ return;}
		#endregion

		#region	Public Properties	-	Parent Overrides & New
		public Partnership[] GetDomainEntity(string entityID)
		{
			return (Partnership[])base.GetDomainEntity(entityID);
		}
			
		/// <summary>
		/// Looks a partnership up by its DataSetID, not by its EntityID.
		/// </summary>
		new public Partnership this[string DataSetID]
		{
			get{ return (Partnership)base[DataSetID];}
		}

		public override string DefaultSortOrder
		{
			// Partnerships sort by EntityID, whereas sole trades sort by ActivityName.
			get{ return "EntityID";}
		}
		#endregion
		#region	Public Methods		-	Parent Overrides & New
		/// <summary>
		/// Find all rows in the table that match the filter expression.
		/// </summary>
		public new Partnership[] Select(string whereClause)
		{
			return (Partnership[])base.Select(whereClause);
		}

		/// <summary>
		/// Find all rows in the table that match the filter expression and order according to the sort expression.
		/// </summary>
		public new Partnership[] Select(string whereClause, string orderBy)
		{
			return (Partnership[])base.Select(whereClause, orderBy);
		}

		/// <summary>
		/// Runs an xPath expression against the underlying dataset.
		/// </summary>
		public new Partnership[] XQuery(string xpath)
		{
			return (Partnership[])base.XQuery(xpath);
		}
		#endregion
		#region	Protected Properties			-	Abstract Overrides
		override protected System.Type EntityType
		{
			// The base uses this type; each cast in this class relies on it matching Partnership.
			get{ return typeof(Partnership);}
		}
		#endregion

        #region	IPartnership Members
		/// <summary>
		/// Narrows the date query of the period base. The cast needs the base array to have
		/// Partnership as its runtime element type.
		/// </summary>
		new public Partnership[] GetIntersection( DateTime date )
		{
			return (Partnership[])base.GetIntersection( date );
		}
		#endregion
    }
	#endregion
}
