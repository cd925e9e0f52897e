namespace Garrirel.Integration.Common.Messages {
    using System;
    using System.Data;
    using System.Xml.Serialization;
    using Garrirel.Integration.Common;
    using Garrirel.Integration.Common.Metadata;
    using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Functions;
	using Dataset=Garrirel.Integration.Common.Xps.DataSets.PracticeDataSet;

	/// <summary>
	/// Message for Broker PortName passing entity id and type. The version returns an
	/// XPS dataset with all related child entities filled in.
	/// </summary>
	[Serializable()]
    [XmlRoot(Namespace = "http://www.garrirel.example/Integration/")]
    public class CommonEntityBrokerMessage : CommonEntityBrokerMessageBase {
		#region EntityType
		/// <summary>Type of entity for which to return the practice dataset.</summary>
		[XmlIgnore()]
		public override EntityType EntityType {
			get {
				object obj = Get("EntityType");
				// Stores the default enum value on first read so the type is present even when
				// never set.
				if (obj == null) {
					obj = default(EntityType);
					Set("EntityType", obj);
				}
				return (EntityType) obj;
			}
			set {
				Set("EntityType", value);
			}
		}
		#endregion EntityType

		#region EntityTypes
		/// <summary>
		/// The entity types involved in the request. Only used when no <see cref="EntityId"/>
		/// was given.
		/// </summary>
		[XmlIgnore()]
		public override EntityType[] EntityTypes {
			get {
				object obj = Get("EntityTypes");
				// An empty array, not null, is stored on first read, so callers can iterate
				// without a null check.
				if (obj == null) {
					obj = new EntityType[] {};
					Set("EntityTypes", obj);
				}
				return (EntityType[]) obj;
			}
			set {
				Set("EntityTypes", value);
			}
		}
		#endregion EntityTypes

		#region EntityId
		/// <summary>Id of the entity for which the practice dataset is returned</summary>
		[XmlIgnore()]
		public override string EntityId {
			get {
				// Null means no single entity was named, which is when EntityTypes is used
				// instead.
				return Get("EntityId") as string;
			}
			set {
				Set("EntityId", value);
			}
		}
		#endregion EntityId

		#region XpsDataSet
		/// <summary>
		/// Practice dataset that containes entity and all city related child entities
		/// </summary>
		[XmlIgnore()]
		public override DataSet XpsDataSet {
			get {
				object obj = Get("XpsDataSet");
				// Creates and stores an empty typed practice dataset, so callers can fill its
				// tables in place.
				if (obj == null) {
                    obj = new Dataset();
					Set("XpsDataSet", obj);
				}
				return (DataSet) obj;
			}
			set {
				Set("XpsDataSet", value);
			}
		}
		#endregion XpsDataSet

		#region RelatedEntities
		/// <summary>Specifies if related entities are to be included in the dataset</summary>
		[XmlIgnore()]
		public override RelatedEntities RelatedEntities {
			get {
				object obj = Get("RelatedEntities");
				if (obj == null) {
					obj = default(RelatedEntities);
					Set("RelatedEntities", obj);
				}
				return (RelatedEntities) obj;
			}
			set {
				Set("RelatedEntities", value);
			}
		}
		#endregion RelatedEntities

		#region EntityList
		/// <summary>
		/// Dataset of entity attributes
		/// </summary>
		[XmlIgnore()]
		public override DataSet EntityList {
			get {
				object obj = Get("EntityList");
				if (obj == null) {
					// A plain untyped DataSet is used here, unlike the typed practice dataset of
					// XpsDataSet.
					obj = new DataSet();
					Set("EntityList", obj);
				}
				return (DataSet) obj;
			}
			set {
				Set("EntityList", value);
			}
		}
		#endregion EntityList

		#region Client
		/// <summary>
		/// If specified, only clients are updated or inserted.
		/// </summary>
		[XmlIgnore()]
		public override bool Client {
			get {
				object obj = Get("Client");
				// An unset flag reads as false without storing anything.
				return (obj != null && ((bool) obj));
			}
			set {
				Set("Client", value);
			}
		}
		#endregion Client

		#region Constructors
        /// <summary>Default constructor</summary>
        public CommonEntityBrokerMessage() {
		}

        /// <summary>Constructor with <see cref="EntityType" />s</summary>
        public CommonEntityBrokerMessage(EntityType[] entityTypes) {
            EntityTypes = entityTypes;
        }

        /// <summary>Constructor with entity id and type</summary>
        public CommonEntityBrokerMessage(string entityId, EntityType entityType, RelatedEntities relatedEntities, string serviceProviderId) {
            EntityId = entityId;
            EntityType = entityType;
            RelatedEntities = relatedEntities;
            // ServiceProviderId is set through the base member, not a property of this class.
            ServiceProviderId = serviceProviderId;
        }

        /// <summary>Copy constructor</summary>
        public CommonEntityBrokerMessage(CommonEntityBrokerMessage message) {
            // The value store is shared, not copied, so later changes through either message are
            // visible in both.
            _values = message._values;
            _version = message._version;
        }
        #endregion Constructors
    }
}
