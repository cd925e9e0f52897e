/*
 * Wraps typed Trade rows of a PracticeDataSet as domain objects and provides a collection that
 * finds trades by entity ID, by DataSetID, by filter or by XPath. Like the other row wrappers,
 * each property reads or writes the row directly, and links to the owning activity and the address
 * are stored as DataSetID strings. Accounting periods are found through the child relation, and
 * each read wraps them anew. Null columns read back as 0, empty strings, null links or the extreme
 * DateTime values, so an unset value and a real zero cannot be told apart.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	/// <summary>
	/// Wraps one row of the Trade table: a trade carried on by an activity, with its own address and
	/// accounting periods.
	/// </summary>
    public class Trade : EntityBase, ITrade
    {
        #region Constructors

        /// <summary>
        /// The row is only created with the table's schema and is not added to the table here. The
        /// base gets the row through the chained constructor before the setter assigns a fresh GUID
        /// as its DataSetID.
        /// </summary>
        public Trade(PracticeDomain practiceDomain) : this(practiceDomain.DomainDataSet.Trade.NewTradeRow())
        {
            this.DataSetID = Guid.NewGuid().ToString();
        }
        public Trade(PracticeDataSet.TradeRow tradeRow) : base(tradeRow) { }

        #endregion // Constructors

        /// <summary>
        /// Hides the base property with the typed row. The cast throws if the base holds a row of
        /// another table.
        /// </summary>
        internal new PracticeDataSet.TradeRow EntityRow
        {
            get { return (PracticeDataSet.TradeRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        #region ITrade Members

        public IActivity Activity
        {
            get
            {
                // The relations are tried in the order Company, partnership, sole trade, then
                // financial institution, and the first non-null parent row is wrapped. A set
                // Activity ID that matches no row of the four throws ArgumentException carrying
                // that ID. A null column returns null.
                if (EntityRow.IsActivityNull() == false)
                {
                    if (EntityRow.CompanyRow != null)
                        return new BodyCorporate.Company.Company(EntityRow.CompanyRow);

                    if (EntityRow.UnincorporatedPartnershipRow != null)
                        return new UnincorporatedBody.Partnership.Partnership(EntityRow.UnincorporatedPartnershipRow);

                    if (EntityRow.SoleTradeRow != null)
                        return new SoleTrade(EntityRow.SoleTradeRow);

                    if (EntityRow.FinancialInstitutionRow != null)
                        return new FinancialInstitution(EntityRow.FinancialInstitutionRow);

                    throw new ArgumentException("Unknown activity type, DataSetID: " + EntityRow.Activity);
                }

                return null;
            }
            set
            {
                if (value == null)
                    this.EntityRow.SetActivityNull();
                else
                    this.EntityRow.Activity = value.DataSetID;
            }
        }

        public string TradingName
        {
            get { return EntityRow.IsTradingNameNull() ? string.Empty : EntityRow.TradingName; }
            set { EntityRow.TradingName = value; }
        }

        public IPostalContact TradeAddress
        {
            get { return EntityRow.IsTradeAddressNull() ? null : new PostalContact(EntityRow.PostalContactRow); }
            set
            {
                if (value == null)
                    EntityRow.SetTradeAddressNull();
                else
                    EntityRow.TradeAddress = value.DataSetID;
            }
        }

        public int SICNumber
        {
            // A null column reads as 0, the same value a stored zero gives, and NumberOfEmployees
            // below behaves the same way.
            get { return EntityRow.IsSICNumberNull() ? 0 : EntityRow.SICNumber; }
            set { EntityRow.SICNumber = value; }
        }

        public string SICDescription
        {
            get { return EntityRow.IsSICDescriptionNull() ? string.Empty : EntityRow.SICDescription; }
            set { EntityRow.SICDescription = value; }
        }

        public int NumberOfEmployees
        {
            get { return EntityRow.IsNumberOfEmployeesNull() ? 0 : EntityRow.NumberOfEmployees; }
            set { EntityRow.NumberOfEmployees = value; }
        }

        public string BusinessDescription
        {
            get { return EntityRow.IsBusinessDescriptionNull() ? string.Empty : EntityRow.BusinessDescription; }
            set { EntityRow.BusinessDescription = value; }
        }

        /// <summary>
        /// The accounting periods hung off this trade through Trade_GarrirelAccountingPeriod.
        /// </summary>
        public IGarrirelAccountingPeriod[] AccountingPeriods
        {
            get
            {
                // Each read builds a new array of new wrappers, and the rows come in the order the
                // relation returns them. A trade with no periods yields an empty array, never
                // null.
                PracticeDataSet.GarrirelAccountingPeriodRow[] rows = EntityRow.GetGarrirelAccountingPeriodRows();
                IGarrirelAccountingPeriod[] periods = new IGarrirelAccountingPeriod[rows.Length];
                for (int i = 0; i < rows.Length; i++)
                    periods[i] = new GarrirelAccountingPeriod(rows[i]);
                return periods;
            }
        }

        #endregion

        #region IPeriod Members

        public DateTime EndDate
        {
            // Unset dates read as DateTime.MaxValue for the end and DateTime.MinValue for the
            // start, so an unbounded trade spans every date.
            get { return (!EntityRow.IsEndDateNull() ? EntityRow.EndDate : DateTime.MaxValue); }
            set { EntityRow.EndDate = value; }
        }

        public DateTime StartDate
        {
            get { return (!EntityRow.IsStartDateNull() ? EntityRow.StartDate : DateTime.MinValue); }
            set { EntityRow.StartDate = value; }
        }
        #endregion

        #region IDomainEntity Members

        public DateTime DateModified
        {
            // An unset DateModified reads as DateTime.MinValue and an unset EntityID as an empty
            // string.
            get { return !EntityRow.IsDateModifiedNull() ? EntityRow.DateModified : DateTime.MinValue; }
            set { EntityRow.DateModified = value; }
        }

        public string EntityID
        {
            get { return !EntityRow.IsEntityIDNull() ? EntityRow.EntityID : string.Empty; }
            set { EntityRow.EntityID = value; }
        }

        public DomainEntityType DomainEntityType
        {
            // Fixed for every trade, whatever the row holds.
            get { return DomainEntityType.Trade; }
        }

        #endregion

        #region IDataSetEntity Members

        public string DataSetID
        {
            get { return EntityRow.DataSetID; }
            set { EntityRow.DataSetID = value; }
        }

        #endregion

        public override string ToString()
        {
            return this.TradingName;
        }
    }

	/// <summary>
	/// All the trades of a PracticeDataSet, found by entity ID or DataSetID.
	/// </summary>
	public class TradeDomainCollection : PeriodDomainEntityCollection
	{
		#region Constructors

		public TradeDomainCollection() : this(new PracticeDataSet().Trade) {}
		public TradeDomainCollection(PracticeDataSet.TradeDataTable tradeDataTable) : base(tradeDataTable) { }

		#endregion // Constructors

        /// <summary>
        /// Returns an array because more than one trade can share an entity ID. The cast throws
        /// unless the base builds a Trade[].
        /// </summary>
        public new Trade[] GetDomainEntity(string entityID)
        {
            return (Trade[]) base.GetDomainEntity(entityID);
        }

		public new Trade this[string DataSetID]
		{
            // Looks a trade up by its DataSetID and casts the base result to Trade.
            get { return (Trade)base[DataSetID]; }
		}

		#region Overrides

		public override string DefaultSortOrder { get { return "TradingName"; } }

		/// <summary>
		/// These overloads hide the base ones only to cast the results to Trade[], which throws
		/// InvalidCastException if the base returns another array type.
		/// </summary>
		public new Trade[] Select( string whereClause ) { return(Trade[]) base.Select(whereClause); }
		public new Trade[] Select( string whereClause, string orderBy ) { return(Trade[]) base.Select(whereClause, orderBy); }
		public new Trade[] XQuery( string xpath ) { return(Trade[]) base.XQuery(xpath); }

		protected override Type EntityType { get { return typeof( Trade ); } }

		#endregion // Overrides
	}
}
