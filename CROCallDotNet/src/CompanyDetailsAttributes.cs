/*
 * Declares the classes a company-details JSON reply is read into, laid out like a JSON:API
 * document. CompanyDetailsRootObject holds the primary resource in data and further resources in
 * included. Each resource has an id, a type, an attributes object of plain values and a
 * relationships object. Each relationship wraps either one id/type reference or a list of them,
 * which points at a resource by identity instead of nesting its fields. The classes carry no
 * logic, and their lower-case property names let a name-matching deserializer map keys onto them
 * directly.
 */
using System;
using System.Collections.Generic;

namespace CROCallDotNet
{
   /// <summary>
   /// Scalar fields of the primary company resource; the DateTime fields are not nullable, so a
   /// missing date leaves DateTime.MinValue.
   /// </summary>
   public  class CompanyDetailsAttributes
    {
        public bool isPerson { get; set; }
        public string registeredEmail { get; set; }
        public DateTime annualReturnDueDate { get; set; }
        public DateTime registeredDate { get; set; }
        public string registeredName { get; set; }
        public string registeredNumber { get; set; }
    }
    /// <summary>
    /// A reference entry: id and type together identify one resource, which under the JSON:API
    /// layout is found in the included list by that pair.
    /// </summary>
    public class CompanyDetailsDatum
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// A null data here differs from an empty list, so code that iterates it must check for null
    /// first.
    /// </summary>
    public class CompanyDetailsRelationships2
    {
        public List<CompanyDetailsDatum> data { get; set; }
    }

    /// <summary>
    /// Its references are typed only as object, so reading an id or type from an element needs a
    /// cast or dynamic access by the caller.
    /// </summary>
    public class CompanyDetailsOtherAddresses
    {
        public List<object> data { get; set; }
    }

    public class CompanyDetailsDatum2
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// A list of references, so one company can point at several business codes at once.
    /// </summary>
    public class CompanyDetailsBusinessCodes
    {
        public List<CompanyDetailsDatum2> data { get; set; }
    }

    public class CompanyDetailsData2
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsRegisteredAddress
    {
        public Data2 data { get; set; }
    }

    public class CompanyDetailsDatum3
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// Despite its name this is a relationship holding a list of references, distinct from the
    /// plain-valued CompanyDetailsAttributes.
    /// </summary>
    public class CompanyDetailsAttributes2
    {
        public List<CompanyDetailsDatum3> data { get; set; }
    }

    public class CompanyDetailsData3
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// Entity type, status and register are one-to-one relationships, each wrapping a single
    /// reference that may be null.
    /// </summary>
    public class CompanyDetailsEntityType
    {
        public CompanyDetailsData3 data { get; set; }
    }

    public class CompanyDetailsData4
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsEntityStatus
    {
        public CompanyDetailsData4 data { get; set; }
    }

    public class CompanyDetailsData5
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsRegister
    {
        public CompanyDetailsData5 data { get; set; }
    }

    /// <summary>
    /// Named relationships of the primary resource; the nested relationships and attributes
    /// properties are themselves relationship entries, not the resource's own relationships or
    /// attributes objects.
    /// </summary>
    public class CompanyDetailsRelationships
    {
        public CompanyDetailsRelationships2 relationships { get; set; }
        public CompanyDetailsOtherAddresses otherAddresses { get; set; }
        public CompanyDetailsBusinessCodes businessCodes { get; set; }
        public CompanyDetailsRegisteredAddress registeredAddress { get; set; }
        public CompanyDetailsAttributes2 attributes { get; set; }
        public CompanyDetailsEntityType entityType { get; set; }
        public CompanyDetailsEntityStatus entityStatus { get; set; }
        public CompanyDetailsRegister register { get; set; }
    }
    /// <summary>
    /// The primary resource: id and type identify it, attributes holds its values, and
    /// relationships links it to entries in included.
    /// </summary>
    public class CompanyDetailsData
    {
        public string id { get; set; }
        public string type { get; set; }
        public CompanyDetailsAttributes attributes { get; set; }
        public CompanyDetailsRelationships relationships { get; set; }
    }

    /// <summary>
    /// One attribute bag shared by every included resource type, so each entry fills only the
    /// fields that apply to it and the rest stay null or at their default. The bool?, int? and
    /// DateTime? fields let a missing value show as null, but effectiveDate and startDate are plain
    /// DateTime and read as DateTime.MinValue when absent.
    /// </summary>
    public class CompanyDetailsAttributes3
    {
        public string displayName { get; set; }
        public string physicalAddress { get; set; }
        public DateTime effectiveDate { get; set; }
        public DateTime startDate { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }
        public string postalCode { get; set; }
        public bool? isActive { get; set; }
        public string addressOneLine { get; set; }
        public bool? isPerson { get; set; }
        public string lastName { get; set; }
        public string firstName { get; set; }
        public string registeredName { get; set; }
        public string registeredNumber { get; set; }
        public string registeredEmail { get; set; }
        public DateTime? registeredDate { get; set; }
        public string name { get; set; }
        public int? dataTypeId { get; set; }
        /// <summary>
        /// Held as text, so numeric or date content needs parsing by the caller.
        /// </summary>
        public string value { get; set; }
        public string firmName { get; set; }

    }

    /// <summary>
    /// Like the other numbered Data classes, this is a bare id/type reference, held by the wrapper
    /// declared right after it.
    /// </summary>
    public class CompanyDetailsData6
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsRelationshipType
    {
        public CompanyDetailsData6 data { get; set; }
    }

    public class CompanyDetailsData7
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsRelatedTo
    {
        public CompanyDetailsData7 data { get; set; }
    }

    public class CompanyDetailsData8
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsRelatedFrom
    {
        public CompanyDetailsData8 data { get; set; }
    }

    public class CompanyDetailsData9
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsCountry
    {
        public CompanyDetailsData9 data { get; set; }
    }

    public class CompanyDetailsData10
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsAttributeGroup
    {
        public CompanyDetailsData10 data { get; set; }
    }

    public class CompanyDetailsData11
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsAttributeType
    {
        public CompanyDetailsData11 data { get; set; }
    }

    public class CompanyDetailsDatum4
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// The only list-valued relationship on included entries, so check data for null before
    /// iterating it.
    /// </summary>
    public class CompanyDetailsAttributeValues
    {
        public List<CompanyDetailsDatum4> data { get; set; }
    }

    public class CompanyDetailsData12
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsRegisteredAddress2
    {
        public CompanyDetailsData12 data { get; set; }
    }

    /// <summary>
    /// Another List&lt;object&gt;: elements are untyped and must be cast before their id or type
    /// can be read.
    /// </summary>
    public class CompanyDetailsAttributes4
    {
        public List<object> data { get; set; }
    }

    public class CompanyDetailsData13
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsEntityType2
    {
        public CompanyDetailsData13 data { get; set; }
    }

    public class CompanyDetailsData14
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsRegister2
    {
        public CompanyDetailsData14 data { get; set; }
    }

    public class CompanyDetailsData15
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsEntityStatus2
    {
        public CompanyDetailsData15 data { get; set; }
    }

    public class CompanyDetailsData16
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsAttribute
    {
        public CompanyDetailsData16 data { get; set; }
    }

    public class CompanyDetailsData17
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class CompanyDetailsAttributeValueType
    {
        public CompanyDetailsData17 data { get; set; }
    }

    /// <summary>
    /// Union of every relationship an included resource may carry; an entry fills only those it
    /// has, so most of these are null for any one entry.
    /// </summary>
    public class CompanyDetailsRelationships3
    {
        public CompanyDetailsRelationshipType relationshipType { get; set; }
        public CompanyDetailsRelatedTo relatedTo { get; set; }
        public CompanyDetailsRelatedFrom relatedFrom { get; set; }
        public CompanyDetailsCountry country { get; set; }
        public CompanyDetailsAttributeGroup attributeGroup { get; set; }
        public CompanyDetailsAttributeType attributeType { get; set; }
        public CompanyDetailsAttributeValues attributeValues { get; set; }
        public CompanyDetailsRegisteredAddress2 registeredAddress { get; set; }
        public CompanyDetailsAttributes4 attributes { get; set; }
        public CompanyDetailsEntityType2 entityType { get; set; }
        public CompanyDetailsRegister2 register { get; set; }
        public CompanyDetailsEntityStatus2 entityStatus { get; set; }
        public CompanyDetailsAttribute attribute { get; set; }
        public CompanyDetailsAttributeValueType attributeValueType { get; set; }
    }

    /// <summary>
    /// One side-loaded resource; its relationships may point at further entries in the same
    /// included list, so following a chain means repeated lookups by id and type.
    /// </summary>
    public class CompanyDetailsIncluded
    {
        public string id { get; set; }
        public string type { get; set; }
        public CompanyDetailsAttributes3 attributes { get; set; }
        public CompanyDetailsRelationships3 relationships { get; set; }
    }

    /// <summary>
    /// Top of the tree, where reading starts: the company is in data and every referenced resource
    /// is flattened into included, which stays null if the key is absent.
    /// </summary>
    public class CompanyDetailsRootObject
    {
        public CompanyDetailsData data { get; set; }
        public List<CompanyDetailsIncluded> included { get; set; }
    }
}
