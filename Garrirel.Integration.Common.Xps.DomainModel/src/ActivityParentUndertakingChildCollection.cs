/*
 * Typed child collection of the ActivityParentUndertaking rows owned by one legal entity. The
 * relation name is supplied by the caller instead of being chosen from the parent type. Its Add
 * methods create or take an undertaking and set its Owner to the parent entity, rather than
 * storing the item in this object.
 */
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using System;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;

namespace Garrirel.Integration.Common.Xps.DomainModel
{
    /// <summary>
    /// Base DomainModel collection for data associated with the Org Model
    /// </summary>
    public class ActivityParentUndertakingChildCollection : EntityChildCollectionBase, Garrirel.Integration.Common.Xps.DomainModel.Activity.IActivityParentUndertakingCollection
    {
        #region Constructors

        /// <summary>
        /// The legal entity must be an EntityBase whose row's table lies in a PracticeDataSet; the
        /// relation name is passed to the base unchanged.
        /// </summary>
        public ActivityParentUndertakingChildCollection( ILegalEntity legalEntity, string childEntityTableRelationName ) : this( legalEntity, childEntityTableRelationName, ((PracticeDataSet)((EntityBase)legalEntity).EntityRow.Table.DataSet).ActivityParentUndertaking ) { }
        public ActivityParentUndertakingChildCollection( ILegalEntity legalEntity, string childEntityTableRelationName, PracticeDataSet.ActivityParentUndertakingDataTable activityParentUndertakingDataTable ) : base( (EntityBase)legalEntity, activityParentUndertakingDataTable, childEntityTableRelationName ) { }

        #endregion // Constructors

        #region Overrides

        /// <summary>
        /// Returns the ActivityParentUndertaking Type
        /// </summary>
        protected override Type EntityType { get { return typeof( ActivityParentUndertaking ); } }

        #endregion // Overrides

        #region Methods

        /// <summary>
        /// Retrieves the ActivityParentUndertaking of this parent ILegalEntity as a typed array
        /// </summary>
        /// <returns></returns>
        public ActivityParentUndertaking[] ToArray() { return (ActivityParentUndertaking[])base.ToArray(); }

        #endregion // Methods

        #region IActivityParentUndertakingCollection

        public void Add(IActivity activity) { Add(activity, ActivityParentUndertakingType.Unknown); }
        /// <summary>
        /// Creates the undertaking through a PracticeDomain over the data set holding this
        /// collection's table. It then sets the activity, the type and finally the owner, which is
        /// the parent; e.g. Add(activity) records ActivityParentUndertakingType.Unknown.
        /// </summary>
        public void Add(IActivity activity, ActivityParentUndertakingType undertakingType)
        {
            PracticeDomain practiceDomain = new PracticeDomain((PracticeDataSet)this.EntityCollectionTable.DataSet);
            IActivityParentUndertaking apu = practiceDomain.CreateActivityParentUndertaking();
            apu.Activity = activity;
            apu.UndertakingType = undertakingType;
            apu.Owner = (ILegalEntity)base.ParentEntity;
        }
        /// <summary>
        /// Points an existing undertaking's Owner at this parent; the parent must implement
        /// ILegalEntity, or the cast throws.
        /// </summary>
        public void Add(IActivityParentUndertaking activityParentUndertaking) { activityParentUndertaking.Owner = (ILegalEntity)base.ParentEntity; }

        #endregion
    }
}
