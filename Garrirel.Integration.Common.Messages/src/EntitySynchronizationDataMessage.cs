using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;

namespace Garrirel.Integration.Common.Messages
{
	/// <summary>
	/// Message that builds the change list for one synchronization by comparing this run's metadata
	/// with earlier or dry-run metadata, and flags shared entities that must be matched to local
	/// records.
	/// </summary>
	[Serializable()]	
	[XmlRootAttribute(Namespace="http://www.garrirel.com/Integration/")]
	[XmlInclude(typeof(EntitySynchronizationMessage))]
	
	public class EntitySynchronizationDataMessage : EntitySynchronizationMessage , Garrirel.Integration.Framework.Interfaces.IEntitySynchronizationData
	{
		#region Delegates

        /// <summary>
        /// The add and remove accessors are synchronized so concurrent subscribers cannot lose each
        /// other's handlers.
        /// </summary>
        private event FindMetadataEventHandler _OnFindMetadata;
        public event FindMetadataEventHandler OnFindMetadata
        {
            [MethodImpl(MethodImplOptions.Synchronized)]			    
            add {
                this._OnFindMetadata += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]			    
            remove
            {
                this._OnFindMetadata -= value;
            }
        }

        /// <summary>
        /// Handlers are invoked with a null sender; they read and fill the args object, and the
        /// caller reads the Metadata it set afterwards. With no handler attached, the args come
        /// back as they went in.
        /// </summary>
        internal void Raise_OnFindMetadata(ref IFindMetadataEventArgs findMetaArgs)
        {
            if (this._OnFindMetadata != null)
            {
                this._OnFindMetadata(null, findMetaArgs);
            }
        }

        /// <summary>
        /// Both accessors are synchronized like OnFindMetadata's.
        /// </summary>
        private event FindMatchingEntitiesEventHandler _OnMatchEntities;
        public event FindMatchingEntitiesEventHandler OnMatchEntities
        {
            [MethodImpl(MethodImplOptions.Synchronized)]			    
            add {
                this._OnMatchEntities +=value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]			    
            remove
            {
                this._OnMatchEntities -=value;
            }
        }

        #endregion


        #region "Constructors"

        public EntitySynchronizationDataMessage()
        {
        }

        public EntitySynchronizationDataMessage(EntitySynchronizationMessage message) : base(message)
        {

        }

        public EntitySynchronizationDataMessage(CommonEntityBrokerMessage message) : base(message)
        {

        }

        #endregion

        #region "Properties"

        [XmlIgnore]
        public IEntityData SubjectEntity { get { return new EntityDataMessage(base.SubjectEntity);} }
        
        [XmlIgnore]
        public IEntityData[] AdditionalEntities 
        {
            get 
            {
                // Builds a fresh wrapper array on every read; loops that touch this property
                // repeatedly rebuild it each time.
                ArrayList additionalEntities = new ArrayList();
                foreach (CommonEntityBrokerMessageBase adTemp in base.AdditionalEntities)
                {
                    additionalEntities.Add(new EntityDataMessage(adTemp));
                }
                
                // Typed ToArray is required so the cast to IEntityData[] succeeds; an untyped
                // object[] would throw InvalidCastException.
                return (IEntityData[])additionalEntities.ToArray(typeof(EntityDataMessage));
            }
        }
        
        [XmlIgnore]
        public string SubjectEntityLocalID
        {
            get { return MetadataBundle.SubjectEntity.SubjectItem.LocalId; }
        }

        [XmlIgnore]
        public bool HasChanges
        {
            get 
            {
                // An entity not last synced as subject always counts as changed, even with an
                // empty change list.
                if (!_SubjectEntityLastSyncAsSubject)
                {
                    return true;
                }

                return this.ChangeList.HasChanges;
            }
        }

        [XmlIgnore]
        protected bool _SubjectEntityLastSyncAsSubject
        {
            get
            {
                //if we've never seen this entity before, we'll treat this as a first sync
                if (MetadataBundle.SubjectEntity.SubjectItem.LastModifiedAsSubject == DateTime.MinValue)
                {
                    return false;
                }

                //if we've seen this entity, but we were not the subject of the last sync, then we actually want to sync this entity
                //again, regardless, because the subject entity's changes found whilst synching, also need to be synched to or from us.
                if (MetadataBundle.SubjectEntity.SubjectItem.LastModifiedAsSubject < MetadataBundle.SubjectEntity.SubjectItem.LastModified)
                {
                    return false;
                }

                //the subject item is already marked as done for this sync
                if (MetadataBundle.SubjectEntity.SubjectItem.LastModifiedAsSubject == MetadataBundle.SubjectEntity.SubjectItem.LastModified)
                {
                    return true;
                }

                // Reached only when LastModifiedAsSubject is later than LastModified; logged as
                // fatal and treated as not synced, so the entity is resynced.
                Log.Exception(this, "_SubjectEntityLastSyncAsSubject", EventType.FatalSystemError, "Subject entity did not appear synchronized by another entity or itself", null, MetadataBundle.SubjectEntity.SubjectItem.LastModifiedAsSubject, MetadataBundle.SubjectEntity.SubjectItem.LastModified, MetadataBundle.SubjectEntity.SubjectItem.LastKnown);
                return false;
            }
        }

        [XmlIgnore]
        public Steps ClientProcessStatus
        {
            get
            {
                // Lazily defaults to Steps.Step1 and stores it, so later reads see the
                // same stored value.
                object status = Get("ClientProcessStatus");
                if (status == null)
                {
                    status = Steps.Step1;
                    Set("ClientProcessStatus", status);
                }

                return (Steps)status;
            }
            set { Set("ClientProcessStatus", value); }
        }

        #endregion

        #region "Methods"

        public IEntityData GetAdditionalEntity(string entityId, EntityType entityType)
        {
            foreach (IEntityData adTemp in AdditionalEntities)
            {
                // Each entry is an EntityDataMessage from AdditionalEntities; this cast assumes it
                // derives from CommonEntityBrokerMessage. Returns null when no id and type pair
                // matches.
                CommonEntityBrokerMessage additionalEntity = (CommonEntityBrokerMessage)adTemp;
                if (additionalEntity.EntityId == entityId && additionalEntity.EntityType == entityType)
                {
                    return new EntityDataMessage(additionalEntity);
                }
            }

            return null;
        }

        public IDomainEntity GetEntity(IEntityIdentifier identifier)
        {
            IDomainEntity entity = null;
            // The subject's domain is searched first; additional entities are searched in order
            // only if it has no match, and the first hit wins.
            if (SubjectEntity != null && SubjectEntity.PracticeDomain != null)
            {
                entity = SubjectEntity.PracticeDomain.GetDomainEntity(identifier.EntityType, identifier.EntityId);
            }

            if (entity == null && AdditionalEntities.Length > 0)
            {
                foreach (IEntityData adTemp in AdditionalEntities)
                {
                    CommonEntityBrokerMessage adEnt = (CommonEntityBrokerMessage)adTemp;
                    PracticeDomain adDomain = new PracticeDomain(adEnt.XpsDataSet as PracticeDataSet);
                    if (adDomain != null)
                        entity = adDomain.GetDomainEntity(identifier.EntityType, identifier.EntityId);

                    if (entity != null)
                        break;
                }
            }
            return entity;
        }
        /// <summary>
        /// <para>Builds the ChangeList for this message, using the Metadata from any additional entities and explicit matching with the Existing Metadata (if any).</para>
        /// </summary>
        /// <param name="dryrun">Existing metadata, or a DryRun result from a previous Client sync.</param>
        public void ManageAdditionalEntities(IMetadataBundle dryrun)
        {
            // The change list is always rebuilt from scratch, so repeated calls do not accumulate
            // entries.
            this.ChangeList.Clear();

            if (dryrun == null)
            {
                // With no earlier metadata, only shared items and the subject go through matching;
                // every other item is added as New.
                foreach (MetadataItem item in this.MetadataBundle.AllItems)
                {
                    if (item.IsShared || item == this.MetadataBundle.SubjectItem)
                    {
                        _ManageAdditionalEntity(item, this.MetadataBundle);
                    } else
                    {
                        this.ChangeList.Add(item, item.LastModified, DataChangedState.New, UsageChangedState.Added, SuccessState.Pending, null);
                    }
                }
            }
            else
            {
                // Stores the dry-run bundle on the message under "DryRunMetadata".
                this.Set("DryRunMetadata", dryrun);

                foreach (MetadataItem item in this.MetadataBundle.AllItems)
                {
                    IMetadataItem existing = null;
                    if ((existing = dryrun.GetMetadataItem(item)) != null)
                    {
                        //matching item exists in both lists, we need to check dates and states
                        DataChangedState dataState = DataChangedState.Unchecked;
                        UsageChangedState usageState = UsageChangedState.NoChange;
                        IMetadataItem correctItem;
                        //replace items with subject items, so if subject goes deeper we are using the latest metadata data values.
                        if (item.IsShared)
                        {
                            // Shared items take their dates from the related subject item in the
                            // same bundle, so comparisons use the latest values. When none is
                            // found, the original dates stay and the error is logged.
                            correctItem = MetadataBundle.GetRelatedEntitySubjectItem(item);
                            if (correctItem != null)
                            {
                                item.LastModified = correctItem.LastModified;
                                item.LastModifiedAsSubject = correctItem.LastModifiedAsSubject;
                                item.LastKnown = correctItem.LastKnown;
                            }
                            else
                            {
                                Log.Exception(this, "ManageAdditionalEntities", EventType.FatalApplicationError, "Cannot find Metadata for shared entity", null, "Existing", existing);
                            }
                        }

                        if (existing.IsShared)
                        {
                            correctItem = dryrun.GetRelatedEntitySubjectItem(existing);
                            if (correctItem != null)
                            {
                                existing.LastModified = correctItem.LastModified;
                                existing.LastModifiedAsSubject = correctItem.LastModifiedAsSubject;
                                existing.LastKnown = correctItem.LastKnown;
                            }
                            else
                            {
                                Log.Exception(this, "ManageAdditionalEntities", EventType.FatalApplicationError, "Cannot find Metadata for shared entity", null, "Dry Run", existing);
                            }
                        }

                        // The subject compares against existing.LastModifiedAsSubject, other items
                        // against existing.LastModified.
                        dataState = _GetDataState(item, existing, (item == MetadataBundle.SubjectItem));

                        if (item.Relevance == existing.Relevance)
                        {  //XPS's relevance has not changed
                            usageState = UsageChangedState.NoChange;
                        }
                        else if (item.Relevance == Relevance.Normal && existing.Relevance == Relevance.Low)
                        {  //XPS was marked as idle, but appeared in the output file (we match it now), so be explicit in our usage change state.
                            usageState = UsageChangedState.NowUsed;
                        }
                        else
                        {
                            usageState = UsageChangedState.NoLongerUsed;
                        }

                        this.ChangeList.Add(item, existing.LastModified, dataState, usageState, SuccessState.Pending, null);
                    }
                    else
                    {
                        // An item present now but absent from the earlier metadata is recorded as
                        // Added with an Unchecked data state.
                        this.ChangeList.Add(item, item.LastModified, DataChangedState.Unchecked, UsageChangedState.Added, SuccessState.Pending, null);
                        continue;
                    }
                }

                // MatchedEntities is reset here only; with a null dryrun it keeps whatever the
                // message already held.
                this.MatchedEntities = new MatchedEntities();
                // Items only in the earlier metadata are appended after the current items, so this
                // pass runs second.
                foreach (MetadataItem imported in dryrun.AllItems)
                {
                    if (this.MetadataBundle.GetMetadataItem(imported) == null)
                    {
                        //this is a New Metadata item, not known at import
                        if (imported.IsShared)
                        {
                            _ManageAdditionalEntity(imported, dryrun);
                        }
                        else
                        {
                            this.ChangeList.Add(imported, imported.LastModified, DataChangedState.New, UsageChangedState.Added, SuccessState.Pending, null);
                        }
                    }
                }
            }

            // Resolutions below override those set while building the list. Unmanageable entities
            // become OK and not shared, ones with no local match become Resolved, and ones with
            // local matches change only their Low relevance entries to Resolved.
            if (this.MatchedEntities.ImportingEntities.Length > 0)
            {
                IFindMatchingEntitiesEventArgs findMatchingEntitiesEventArgs = new FindMatchingEntitiesEventArgs(this.MatchedEntities);
                if (this._OnMatchEntities != null)
                {
                    this._OnMatchEntities(null, findMatchingEntitiesEventArgs);
                }
                foreach (ImportingEntity importingEntity in findMatchingEntitiesEventArgs.MatchedEntities.ImportingEntities)
                {
                    if (!importingEntity.CanManage)
                    {
                        //user can't manage this entity
                        //cancel/close any changes pending for this entity... though really un-managable entities should never have local conflicts you would need to resolve, so this should never match anything, but just to be safe...
                        //again this should never match anything, because it will never appear in the output data, and so never have conflicting changes that need resolving, but just to be safe...
                        foreach (ChangeListItem change in this.ChangeList.GetChanges(importingEntity.EntityType, importingEntity.EntityId))
                        {
                            change.Resolution = EntityResolution.OK;
                            change.IsShared = false;
                        }
                    }
                    else if (importingEntity.LocalEntities == null || importingEntity.LocalEntities.Length == 0)
                    {
                        //we are declaring that none of the local entities matched this entity... our reference guid did not match
                        //so regardless of any other reliance changes/metadata match, we need to mark all changes as NewEntity
                        foreach (ChangeListItem change in this.ChangeList.GetChanges(importingEntity.EntityType, importingEntity.EntityId))
                        {
                            change.Resolution = EntityResolution.Resolved;
                        }
                    }
                    else
                    {
                        //this will override the default logic we have for idle xps entities
                        foreach (ChangeListItem change in this.ChangeList.GetChanges(importingEntity.EntityType, importingEntity.EntityId))
                        {
                            if (change.Relevance == Relevance.Low)
                            {
                                change.Resolution = EntityResolution.Resolved;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Manages an additional entity by loading the metadata if present, or doing a GUID reference comparison for matching, and logging exception's accordingly.
        /// </summary>
        /// <param name="entity">Additional entity to deal with (either corresponding to a local entity, or coming from the server)</param>
        /// <param name="bundle">Which 'version' of the subject entity (metadata) coming from server are we dealing with</param>
        private void _ManageAdditionalEntity(IMetadataItem entity, IMetadataBundle bundle)
        {
            DataChangedState dataState = DataChangedState.New;
            UsageChangedState usageState = UsageChangedState.Added;
            //the Metadata present in this message (dryRun), was sent down to us to manage, but we don't know it's location
            //the Metadata present in the databases represents an 'older' copy, and we do not know it's location either

            //Do a reference guid comparison and simply add the entity to MatchedEntities if the item exists(ish) locally, otherwise do nothing
            Metadata.IMetadata existingMetadata = null;
            // No related subject item means the shared entity cannot be placed; this is logged and
            // the entity is still added as New.
            IMetadataItem relatedEntitySubjectItem = bundle.GetRelatedEntitySubjectItem(entity);
            if (relatedEntitySubjectItem != null)
            {
                if (relatedEntitySubjectItem.LocalId != null && relatedEntitySubjectItem.LocalId != String.Empty)
                {
                    // Asks the handlers for stored local metadata only when the subject item
                    // carries a non-empty LocalId.
                    IFindMetadataEventArgs findMetaArgs = new FindMetadataEventArgs(entity.EntityType, entity.EntityId, null);
                    Raise_OnFindMetadata(ref findMetaArgs);
                    if (findMetaArgs.Metadata != null && findMetaArgs.Metadata != String.Empty)
                    {
                        existingMetadata = Metadata.Metadata.Deserialize(findMetaArgs.Metadata);
                    }
                    else
                    {
                        Log.Exception(this, "_ManageAdditionalEntity", EventType.FatalApplicationError, "LocalId was specified in metadata, which could not be loaded", null, "Dry Run", relatedEntitySubjectItem);
                    }
                }

                // Without local metadata the entity becomes a candidate for matching, and a
                // matched-entities entry is built from its XPS domain entity.
                if (existingMetadata == null)
                {
                    MatchedEntities.Add(new ImportingEntity(entity.EntityId, entity.EntityType));
                    EntitySynchronizationDataMessage message = this;
                    IDomainEntity subjectDomainEntity = SubjectEntity.PracticeDomain.GetDomainEntity(entity.EntityType, entity.EntityId);
                    if (subjectDomainEntity != null)
                    {
                        Utilities.CreateMatchedEntitiesDomainEntity(ref message, subjectDomainEntity);
                    }
                    else
                    {
                        Log.Exception(this, "_ManageAdditionalEntity", EventType.FatalApplicationError, "Entity not found in XPS Data", null, null);
                    }
                }
            }
            else
            {
                Log.Exception(this, "_ManageAdditionalEntity", EventType.FatalApplicationError, "Cannot find Metadata for shared entity", null, "Dry Run", entity);
            }

            // When local metadata was found, the change is recorded with a computed data state and
            // then set to OK. Otherwise it stays New/Added.
            if (relatedEntitySubjectItem != null && existingMetadata != null)
            {
                dataState = _GetDataState(relatedEntitySubjectItem, existingMetadata.SubjectItem, (relatedEntitySubjectItem == MetadataBundle.SubjectItem));
                //if we matched on local id we will also have presence in the clients metadata, 
                this.ChangeList.Add(entity, entity.LastModified, dataState, usageState, SuccessState.Pending, null);
                IEnumerable changes = ChangeList.GetChanges(entity.EntityType, entity.EntityId);
                foreach (ChangeListItem change in changes)
                {
                    change.Resolution = EntityResolution.OK;
                }
            }
            else
            {
                //if we didn't match on local id, we won't have any presence in the clients metadata... so it's a NEW entity, doesn't matter if we did a ref guid match or not
                this.ChangeList.Add(entity, entity.LastModified, dataState, usageState, SuccessState.Pending, null);
            }
        }

        /// <summary>
        /// Gets the Data State for the specified item (how old it appears to be)
        /// </summary>
        private DataChangedState _GetDataState(IMetadataItem newitem, IMetadataItem existing, bool subject)
        {
            DataChangedState dataState = DataChangedState.Unchecked;
            //determine state by last prcoessed date
            DateTime lastModified = (subject) ? existing.LastModifiedAsSubject : existing.LastModified;
            // Checks run in order and the first equal date wins. Example: newitem.LastModified
            // equals existing.LastModified, this is not the subject, and lastModified is the same
            // value, so the result is CurrentAsSubject.
            if (newitem.LastModified == lastModified)
            {
                //item was processed as subject last sync ($subject.lastmodifiedassubject)
                dataState = DataChangedState.Unchanged;
            }
            else if (newitem.LastModified == existing.LastModified)
            {
                //item has been processed since ($item.lastmodified) because it's lastlastmodified !=lastmodified
                dataState = DataChangedState.ModifiedAsSubject;
            }
            else if (existing.LastKnown == newitem.LastModified)
            {
                //item was old version when it was last known by either side ($item.lastknown)
                dataState = DataChangedState.PreviouslyModified;
            }
            else
            {
                dataState = DataChangedState.Modified;
            }

            return dataState;
        }
        #endregion
    }
}
