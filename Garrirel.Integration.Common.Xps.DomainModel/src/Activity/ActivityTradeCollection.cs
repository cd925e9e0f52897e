/*
 * Typed child collection of the Trade rows linked to one activity, drawn from the Trade table of
 * the parent's PracticeDataSet and filtered by date through its period-aware base. The parent's
 * runtime type selects the relation name. Add attaches a trade by setting its Activity to the
 * parent.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	public class ActivityTradeCollection : PeriodChildEntityCollection, IActivityTradeCollection
	{
		#region Constructors

		public ActivityTradeCollection( IActivity parentActivity ) : this( parentActivity, ((PracticeDataSet)((EntityBase)parentActivity).EntityRow.Table.DataSet).Trade ) { }
        public ActivityTradeCollection(IActivity parentActivity, PracticeDataSet.TradeDataTable tradeDataTable) : base((EntityBase)parentActivity, tradeDataTable) { }
		#endregion // Constructor

		#region Overrides

		/// <summary>
		/// Returns the ITrade Type
		/// </summary>
		protected override Type EntityType { get { return typeof( Trade ); } }

		/// <summary>
		/// Returns the ParentRowID based on the type of this EntityCollection
		/// </summary>
		public override string ChildEntityTableRelationName
		{
            get
            {
                // The checks run in order and the first match wins; any other parent type throws.
                if(base.ParentEntity is BodyCorporate.Company.Company)
                    return "Company_Trade";

                if (base.ParentEntity is BodyCorporate.Company.FinancialInstitution.FinancialInstitution)
                    return "FinancialInstitution_Trade";

                if (base.ParentEntity is UnincorporatedBody.SoleTrade.SoleTrade)
                    return "SoleTrade_Trade";

                if (base.ParentEntity is UnincorporatedBody.Partnership.Partnership)
                    return "UnincorporatedPartnership_Trade";

                
                throw new Exception( "Unhandled relation for IActivity type: " +  base.ParentEntity.GetType().ToString() );
			}
		}

		#endregion // Overrides

		#region Methods

        /// <summary>
        /// Only sets the trade's Activity; nothing is held in this object.
        /// </summary>
        public void Add( ITrade trade ) { trade.Activity = (IActivity)this.ParentEntity; }

		/// <summary>
		/// Retrieves the Trades of this Activity as a typed array
		/// </summary>
		/// <returns></returns>
		public Trade[] ToArray()
		{
			return (Trade[])base.ToArray();
		}

        /// <summary>
        /// Hides the base method to return ITrade[]. The cast needs the base to build its array
        /// with an element type that implements ITrade, such as the Trade type named by EntityType.
        /// </summary>
        public new ITrade[]GetIntersection( DateTime date )
        {
            return (ITrade[])base.GetIntersection( date );
        }
		#endregion // Methods
	}
}
