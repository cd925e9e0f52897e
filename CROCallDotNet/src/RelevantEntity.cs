/*
 * Top-level classes model a relevant-entity JSON payload. RelevantEntity holds data records
 * (Datum), each with address, name and number attributes plus relationships to an entity type and
 * status, and included records whose attributes carry only a description.
 */
using System.Collections.Generic;

namespace CROCallDotNet
{
    public class RelevantEntityAttributes
    {
        public string singleLineAddress { get; set; }
        public string registeredName { get; set; }
        public string registeredNumber { get; set; }
    }

    public class RelevantEntityData
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// EntityType, EntityStatus, Relationships and Included share their names with classes nested
    /// in ListOfCompany. Code inside ListOfCompany gets the nested ones, and other code in this
    /// namespace gets these.
    /// </summary>
    public class EntityType
    {
        public RelevantEntityData data { get; set; }
    }

    /// <summary>
    /// Data2 has the same id and type shape as RelevantEntityData; the type and status references
    /// differ only in which class they use.
    /// </summary>
    public class Data2
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class EntityStatus
    {
        public Data2 data { get; set; }
    }

    public class Relationships
    {
        public EntityType entityType { get; set; }
        public EntityStatus entityStatus { get; set; }
    }

    public class Datum
    {
        public string id { get; set; }
        public string type { get; set; }
        public RelevantEntityAttributes attributes { get; set; }
        public Relationships relationships { get; set; }
    }

    public class Attributes2
    {
        public string description { get; set; }
    }

    public class Included
    {
        public string id { get; set; }
        public string type { get; set; }
        public Attributes2 attributes { get; set; }
    }

    public class RelevantEntity
    {
        public List<Datum> data { get; set; }
        public List<Included> included { get; set; }
    }
}
