/*
 * Nested classes model a company-list JSON payload. The root holds data records and included
 * records. Each record has an id, a type, attributes, and relationships that point to entity type
 * and entity status records.
 */
using System;
using System.Collections.Generic;

namespace CROCallDotNet
{
    public class ListOfCompany
    {
        /// <summary>
        /// Data and Included records share this class, so it carries both the company fields and
        /// description; fields a payload lacks stay at their defaults.
        /// </summary>
        public class Attributes
        {
            public DateTime registeredDate { get; set; }
            public string singleLineAddress { get; set; }
            public string registeredName { get; set; }
            public string registeredNumber { get; set; }
            public string description { get; set; }

        }

        public class Data
        {
            public string id { get; set; }
            public string type { get; set; }
            public Attributes attributes { get; set; }
            public Relationships relationships { get; set; }
        }
        public class EntityType
        {
            public Data data { get; set; }
        }

        public class EntityStatus
        {
            public Data data { get; set; }
        }
        public class Relationships
        {
            public EntityType entityType { get; set; }
            public EntityStatus entityStatus { get; set; }
        }
        public class Included
        {
            public string id { get; set; }
            public string type { get; set; }
            public Attributes attributes { get; set; }
        }
        /// <summary>
        /// Inside ListOfCompany the name Datum resolves to the top-level CROCallDotNet.Datum, so
        /// data items carry RelevantEntityAttributes rather than the nested Attributes. Included
        /// resolves to the nested Included.
        /// </summary>
        public class RootListOfCompany
        {
            public List<Datum> data { get; set; }
            public List<Included> included { get; set; }
        }
    }
}
