/*
 * Describes a synchronization message that carries a metadata bundle, a change list and matched
 * entities for a subject entity and any additional entities. Every property except the indexer is
 * marked XmlIgnore, so XML serialization of an implementation leaves them all out.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IEntitySynchronizationData
    {
        [XmlIgnore]
		MessageResult Result { get; set; }
        [XmlIgnore]
		string ResultDetails { get; set; }
        [XmlIgnore]
		DateTime ClientTimeStamp { get; }
        [XmlIgnore]
		DateTime ServerTimeStamp { get; }
        [XmlIgnore]
		IMetadataBundle MetadataBundle { get; set; }
        [XmlIgnore]
		IChangeList ChangeList { get; set; }
        [XmlIgnore]
		MatchedEntities MatchedEntities { get; set; }
        [XmlIgnore]
		IEntityData SubjectEntity { get; }
        [XmlIgnore]
		string SubjectEntityLocalID { get; }
        [XmlIgnore]
		IEntityData[] AdditionalEntities { get;	}
        [XmlIgnore]
		bool HasChanges { get; }
        /// <summary>
        /// ClientProcessStatus uses Steps, whose named values run from Step1 = 1 to Step6 = 6, so
        /// the default value of zero matches no named step.
        /// </summary>
        [XmlIgnore]
		Steps ClientProcessStatus { get; set; }
        object this[string key] { get; set; }

        event FindMetadataEventHandler OnFindMetadata;
        event FindMatchingEntitiesEventHandler OnMatchEntities;
        object Get(string key);
        void Set(string key, object value);
        IDomainEntity GetEntity(IEntityIdentifier identifier);
        IEntityData GetAdditionalEntity(string entityId, EntityType entityType);
        void ManageAdditionalEntities(IMetadataBundle dryrun);
    }
}
