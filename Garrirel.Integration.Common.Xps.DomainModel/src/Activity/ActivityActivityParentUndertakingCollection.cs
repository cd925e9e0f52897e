/*
 * Exposes the parent undertakings of an activity as a period-aware child collection over the
 * ActivityParentUndertaking table of the activity's own PracticeDataSet. As with the activity
 * contacts, the relation used to find child rows is chosen from the parent's runtime type. Typed
 * wrappers narrow the results of the base ToArray and GetIntersection.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	public class ActivityActivityParentUndertakingCollection : Garrirel.Integration.Common.Xps.DomainModel.PeriodChildEntityCollection, IActivityActivityParentUndertakingCollection
	{
		/// <summary>
		/// The parent must be an EntityBase whose row belongs to a PracticeDataSet, or the casts
		/// throw InvalidCastException.
		/// </summary>
		public ActivityActivityParentUndertakingCollection( IActivity parentActivity ) : this( parentActivity, ((PracticeDataSet)((Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase)parentActivity).EntityRow.Table.DataSet).ActivityParentUndertaking ){}

		public ActivityActivityParentUndertakingCollection( IActivity parentActivity, PracticeDataSet.ActivityParentUndertakingDataTable activityParentUndertakingDataTable)
			:base( (Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase)parentActivity, activityParentUndertakingDataTable )
		{
		}

		#region	EntityChildCollectionBase Member
		protected override System.Type EntityType
		{
			get{ return typeof(ActivityParentUndertaking);}
		}

		/// <summary>
		/// The first match wins. A SoleTrade parent gives SoleTrade_ParentUndertaking, and an
		/// unlisted activity type throws when the name is read.
		/// </summary>
		public override string ChildEntityTableRelationName
		{
			get
			{
				if( this.ParentEntity is Company )
				{
					return "Company_ParentUndertaking";
				}
				else if( this.ParentEntity is FinancialInstitution )
				{
					return "FinancialInstitution_ParentUndertaking";
				}
				else if( this.ParentEntity is SoleTrade )
				{
					return "SoleTrade_ParentUndertaking";
				}
				else if( this.ParentEntity is Partnership )
				{
					return "UnincorporatedPartnership_ParentUndertaking";
				}
				else
				{
					throw new Exception( "Unhandled relation for IActivity type: " + this.ParentEntity.GetType().ToString() );
				}
			}
		}
		#endregion

		#region	IActivityActivityParentUndertakingCollection Members
		/// <summary>
		/// Setting the item's Activity to the parent is the whole of the add; nothing else is
		/// recorded here.
		/// </summary>
		public void Add(IActivityParentUndertaking activityParentUndertaking)
		{
			activityParentUndertaking.Activity = (IActivity)this.ParentEntity;
		}
		#endregion

		#region	IActivityActivityParentUndertakingCollection Members
		/// <summary>
		/// The cast needs the base array's runtime element type to be ActivityParentUndertaking.
		/// </summary>
		public new ActivityParentUndertaking[] ToArray()
		{
			return (ActivityParentUndertaking[])base.ToArray ();
		}

		/// <summary>
		/// Narrows the date query of the period base class. The cast needs the base array's runtime
		/// type to be compatible with IActivityParentUndertaking[].
		/// </summary>
		public new IActivityParentUndertaking [] GetIntersection( DateTime date )
		{
			return (IActivityParentUndertaking [])base.GetIntersection( date );
		}
		#endregion
	}
}
