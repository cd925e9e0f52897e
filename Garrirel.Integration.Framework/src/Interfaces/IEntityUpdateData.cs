/*
 * Describes an entity update message carrying a settable entity id and type, an id map, a DataSet
 * and an import exception log. Every property and the indexer carry XmlIgnore; Get and Set mirror
 * the indexer.
 */
using System.Data;
using System.Xml.Serialization;
using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Common.Metadata;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IEntityUpdateData
    {
        [XmlIgnore]
        string EntityId { get; set; }
        [XmlIgnore]
        EntityType EntityType { get; set; }
        [XmlIgnore]
        EntityIDMap EntityIDMap { get; set; }
        [XmlIgnore]
        DataSet XpsDataSet { get; set; }
        [XmlIgnore]
        ImportExceptionLog Log { get; set; }

        [XmlIgnore]
        object this[string key] { get; set; }

        object Get(string key);
        void Set(string key, object value);
    }
}
