/*
 * Exposes one entity's id, type, id map, XPS dataset, import log and client flag as typed
 * properties over the message's keyed store, read by name with Get and written with Set or the
 * indexer. EntityType, EntityIDMap, XpsDataSet and Log create a default on their first read and
 * store it with Set, so later reads fetch that same object and changes made to it are kept.
 * PracticeDomain and SelectedEntity hold nothing of their own: each read builds its result from
 * the stored dataset or from this message.
 */
using System.Data;
using System.Xml.Serialization;
using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Common.Messages
{
    /// <summary>
    /// <para>Represents an XPS Entity.</para>
    /// </summary>
    public class EntityUpdateMessage : EntityUpdateMessageBase
    {
        /// <summary>
        /// <para>Default Constructor.</para>
        /// </summary>
        public EntityUpdateMessage()
        {
        }

        /// <summary>
        /// <para>Entity identifier.</para>
        /// </summary>
        [XmlIgnore()]
        public override string EntityId
        {
            // No default is created here, and the "as" cast makes a missing or non-string value
            // read as null instead of throwing.
            get { return Get("EntityId") as string; }
            set { this["EntityId"] = value; }
        }

        /// <summary>
        /// <para>The entity type.</para>
        /// </summary>
        [XmlIgnore()]
        public override EntityType EntityType
        {
            get
            {
                // A missing type defaults to EntityType.Null and is stored on first read.
                object entityType = Get("EntityType");
                if (entityType == null)
                {
                    entityType = EntityType.Null;
                    Set("EntityType", entityType);
                }

                return (EntityType)entityType;
            }
            set { Set("EntityType", value); }
        }

        /// <summary>
        /// <para>The entity ID map.</para>
        /// </summary>
        [XmlIgnore]
        public override EntityIDMap EntityIDMap
        {
            get
            {
                object idMap = Get("EntityIDMap");
                if (idMap == null)
                {
                    // The new map is stored before it is returned, so a caller can fill the
                    // returned map in place and later reads see those entries.
                    idMap = new EntityIDMap();
                    Set("EntityIDMap", idMap);
                }

                return (EntityIDMap)idMap;
            }
            set { Set("EntityIDMap", value); }
        }

        /// <summary>
        /// <para>The XPS dataset.</para>
        /// </summary>
        [XmlIgnore]
        public override DataSet XpsDataSet
        {
            get
            {
                object xpsData = Get("XpsDataSet");
                if (xpsData == null)
                {
                    // The default is a PracticeDataSet, which the cast in the PracticeDomain
                    // getter depends on.
                    xpsData = new PracticeDataSet();
                    Set("XpsDataSet", xpsData);
                }

                return (DataSet)xpsData;
            }
            set { Set("XpsDataSet", value); }
        }

        /// <summary>
        /// <para>The log file.</para>
        /// </summary>
        [XmlIgnore()]
        public override ImportExceptionLog Log
        {
            get
            {
                object log = Get("Log");
                if (log == null)
                {
                    log = new ImportExceptionLog();
                    Set("Log", log);
                }

                return (ImportExceptionLog)log;
            }
            set { Set("Log", value); }
        }

        /// <summary>
        /// <para>Returns the PracticeDomain.</para>
        /// </summary>
        [XmlIgnore()]
        public override IPracticeDomain PracticeDomain
        {
            // A new PracticeDomain is built on every read; the cast throws InvalidCastException if
            // XpsDataSet was set to a DataSet that is not a PracticeDataSet.
            get { return new PracticeDomain((PracticeDataSet)XpsDataSet); }
        }

        /// <summary>
        /// <para>The selected XPS Entity.</para>
        /// </summary>
        [XmlIgnore]
        public override IDomainEntity SelectedEntity
        {
            get { return Utilities.GetSelectedEntity(this); }
        }

        [XmlIgnore()]
        public override bool Client
        {
            get
            {
                object clientObj = Get("Client");
                // An unset flag reads as false, and unlike the other defaults in this class it is
                // not stored.
                return (clientObj != null && (bool)clientObj);
            }
            set { Set("Client", value); }
        }
    }
}
