/*
 * Holds the data for synchronizing a subject entity message, and further entity messages, with
 * another system; each value is kept under a fixed key through the inherited Get and Set calls.
 * Every getter that finds no stored value creates an empty default, stores it and returns it, so
 * later reads return that same instance and callers may fill it in place. The constructors either
 * take over another message's stored values and version, or wrap a broker message as the subject
 * and carry over its result fields.
 */
namespace Garrirel.Integration.Common.Messages {
    using System;
    using System.Collections;
    using System.Xml.Serialization;
    using Garrirel.Integration.Common;
    using Garrirel.Integration.Common.Metadata;
    using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Functions;

    /// <summary>
    /// Message to synchronize a subject entity and additional entities with
    /// data on another system.
    /// </summary>
    [Serializable()]
    [XmlRoot(Namespace = "http://www.garrirel.example/Integration/")]
    public class EntitySynchronizationMessage : EntitySynchronizationMessageBase {
        #region SubjectEntity
        /// <summary>
        /// Subject entity of synchronization method.
        /// </summary>
        [XmlIgnore()]
        public override CommonEntityBrokerMessageBase SubjectEntity {
            get {
                object obj = Get("SubjectEntity");
                // An unset subject becomes an empty CommonEntityBrokerMessage rather than null, so
                // callers can set its entity id and type straight away.
                if (obj == null) {
                    obj = new CommonEntityBrokerMessage();
                    Set("SubjectEntity", obj);
                }
                return (CommonEntityBrokerMessageBase)obj;
            }
            set {
                Set("SubjectEntity", value);
            }
        }
        #endregion SubjectEntity

        #region MetadataBundle
        /// <summary>
        /// Metadata bundle containing entity-to-entity relations metadata.
        /// </summary>
        [XmlIgnore()]
        public override IMetadataBundle MetadataBundle {
            get {
                object obj = Get("MetadataBundle");
                if (obj == null) {
                    obj = new MetadataBundle();
                    Set("MetadataBundle", obj);
                }
                // The direct cast throws InvalidCastException if the stored value does not
                // implement IMetadataBundle.
                return (IMetadataBundle)obj;
            }
            set {
                Set("MetadataBundle", value);
            }
        }
        #endregion MetadataBundle

        #region ChangeList
        /// <summary>
        /// A Change list of modified and current version on another system.
        /// </summary>
        [XmlIgnore()]
        public override IChangeList ChangeList {
            get {
                object obj = Get("ChangeList");
                if (obj == null) {
                    obj = new ChangeList();
                    Set("ChangeList", obj);
                }
                return (IChangeList)obj;
            }
            set {
                Set("ChangeList", value);
            }
        }
        #endregion ChangeList
        #region MatchedEntities
        /// <summary>
        /// A list of comparisons against current data on another system with the SubjectEntity.
        /// </summary>
        [XmlIgnore()]
        public override MatchedEntities MatchedEntities {
            get {
                object obj = Get("MatchedEntities");
                if (obj == null) {
                    obj = new MatchedEntities();
                    Set("MatchedEntities", obj);
                }
                return (MatchedEntities)obj;
            }
            set {
                Set("MatchedEntities", value);
            }
        }
        #endregion MatchedEntities


        #region AdditionalEntities
        /// <summary>
        /// Additional entitties list sharing the same metadatabundle definition.
        /// </summary>
        [XmlIgnore()]
        public override CommonEntityBrokerMessageBase[] AdditionalEntities {
            get {
                object obj = Get("AdditionalEntities");
                if (obj == null) {
                    // The default is an empty array of the concrete message type, which matches
                    // what the setter stores when it converts a base-typed array.
                    obj = new CommonEntityBrokerMessage[] { };
                    Set("AdditionalEntities", obj);
                }
                // This cast works because of array covariance: a CommonEntityBrokerMessage[] can
                // be read as a CommonEntityBrokerMessageBase[].
                return (CommonEntityBrokerMessageBase[])obj;
            }
            set {
                // Only an array whose runtime type is exactly CommonEntityBrokerMessageBase[] is
                // rebuilt here. Arrays with a derived element type, such as
                // CommonEntityBrokerMessage[], go straight to the else branch and are stored
                // unchanged.
                if (value.GetType() == typeof(CommonEntityBrokerMessageBase[])) {
                    ArrayList al = new ArrayList();
                    foreach (CommonEntityBrokerMessageBase cebmb in value) al.Add(cebmb);
                    // ToArray with the concrete type requires every element to be a
                    // CommonEntityBrokerMessage. For example, a base array holding two broker
                    // messages is stored as a CommonEntityBrokerMessage[] of length two.
                    Set("AdditionalEntities", (CommonEntityBrokerMessage[])al.ToArray(typeof(CommonEntityBrokerMessage)));

                } else
                Set("AdditionalEntities", value);
            }
        }
        #endregion AdditionalEntities

        #region Constructors
        /// <summary>Default constructor</summary>
        public EntitySynchronizationMessage() { 
        }

        /// <summary>Copy constructor</summary>
        public EntitySynchronizationMessage(EntitySynchronizationMessage message)
        {
            // The stored values and version are taken from the source message directly instead of
            // being copied property by property.
            _values = message._values;
            _version = message._version;
        }

        /// <summary>Constructor with entity</summary>
        public EntitySynchronizationMessage(CommonEntityBrokerMessage message) {
            // The subject is set first. The result fields are then copied so the new message
            // starts with the same outcome as the broker message it wraps.
            SubjectEntity = message;
            Result = message.Result;
            ResultData = message.ResultData;
            ResultDetails = message.ResultDetails;
        }
        #endregion Constructors
    }
}
