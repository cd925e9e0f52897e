/*
 * Wraps typed accounting period rows of a PracticeDataSet and provides a collection over their
 * table, sorted by start date. A period links to its trade by storing the trade's DataSetID, and
 * the trade is wrapped again on each read. A new period gets a fresh GUID as its DataSetID. Unset
 * dates read as the extreme DateTime values.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;

namespace Garrirel.Integration.Common.Xps.DomainModel
{
	/// <summary>
	/// Wraps one row of the GarrirelAccountingPeriod table: an accounting period of a trade.
	/// </summary>
    public class GarrirelAccountingPeriod : EntityBase, IGarrirelAccountingPeriod
    {
        /// <summary>
        /// The row is created with the table's schema but not added to it here. The base takes the
        /// row before the DataSetID setter runs.
        /// </summary>
        public GarrirelAccountingPeriod(PracticeDomain practiceDomain) : this(practiceDomain.DomainDataSet.GarrirelAccountingPeriod.NewGarrirelAccountingPeriodRow())
        {
            this.DataSetID = Guid.NewGuid().ToString();
        }
        public GarrirelAccountingPeriod(PracticeDataSet.GarrirelAccountingPeriodRow periodRow) : base(periodRow) { }

        internal new PracticeDataSet.GarrirelAccountingPeriodRow EntityRow
        {
            get { return (PracticeDataSet.GarrirelAccountingPeriodRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        #region IGarrirelAccountingPeriod Members

        /// <summary>
        /// The trade the period belongs to, through Trade_GarrirelAccountingPeriod.
        /// </summary>
        public ITrade Trade
        {
            // Returns null both when the Trade column is null and when it names a trade row
            // missing from the dataset, so no wrapper is built over a null row. The setter stores
            // only the trade's DataSetID.
            get { return EntityRow.IsTradeNull() || EntityRow.TradeRow == null ? null : new Activity.Trade(EntityRow.TradeRow); }
            set
            {
                if (value == null)
                    EntityRow.SetTradeNull();
                else
                    EntityRow.Trade = value.DataSetID;
            }
        }

        public DateTime EndDate
        {
            // An unset end reads as DateTime.MaxValue and an unset start as DateTime.MinValue, so
            // an open period covers every date.
            get { return (!EntityRow.IsEndDateNull() ? EntityRow.EndDate : DateTime.MaxValue); }
            set { EntityRow.EndDate = value; }
        }

        public DateTime StartDate
        {
            get { return (!EntityRow.IsStartDateNull() ? EntityRow.StartDate : DateTime.MinValue); }
            set { EntityRow.StartDate = value; }
        }

        public string DataSetID
        {
            get { return EntityRow.DataSetID; }
            set { EntityRow.DataSetID = value; }
        }

        #endregion
    }

	/// <summary>
	/// All the accounting periods of a PracticeDataSet.
	/// </summary>
	public class GarrirelAccountingPeriodDomainCollection : PeriodEntityCollection
	{
		public GarrirelAccountingPeriodDomainCollection() : this(new PracticeDataSet().GarrirelAccountingPeriod) {}
		public GarrirelAccountingPeriodDomainCollection(PracticeDataSet.GarrirelAccountingPeriodDataTable periodDataTable) : base(periodDataTable) { }

		/// <summary>
		/// The sort is named by column, so ordering follows the StartDate values stored in the
		/// rows.
		/// </summary>
		public override string DefaultSortOrder { get { return "StartDate"; } }

		protected override Type EntityType { get { return typeof( GarrirelAccountingPeriod ); } }
	}
}
