/*
 * Describes an entity message carrying its result, entity identity, timestamps and a DataSet, plus
 * domain-model views that XmlIgnore keeps out of XML serialization.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IEntityData
    {
        MessageResult Result { get; }
        string ResultDetails { get; }
        EntityType EntityType { get; }
        string EntityId { get; }
        string ServiceProviderId { get; }
        DataSet XpsDataSet { get; }
        DateTime ClientTimeStamp { get; }
        DateTime ServerTimeStamp { get; }
        [XmlIgnore]
        IPracticeDomain PracticeDomain { get; }
        [XmlIgnore]
        IDomainEntity SelectedEntity { get; }
        [XmlIgnore]
        bool Client { get; set; }
        object this[string key] { get; set; }


        /// <summary>
        /// Get and Set are method forms of the string-keyed indexer for named extra values.
        /// </summary>
        object Get(string key);
        void Set(string key, object value);
    }
}
