/*
 * Defines the Newtonsoft.Json object graph for a submission-forms request body. B2, like B1, B10
 * and B77, wraps Data, whose Attributes hold register edits, submission detail, customer user,
 * related entity, signatures, attachments and attribute lists. JsonProperty maps each PascalCase
 * property to its camelCase key. Several values are fixed in code: Data.Id reads B7, Data.Type
 * reads submission-forms, SubmissionSource reads 4 and SignerType reads 105, and their empty
 * setters drop whatever is assigned or deserialized. Members marked NullValueHandling.Ignore
 * vanish from the output when null; reference members without it are written as null, and value
 * types are always written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace CROCallDotNet.VelroVo
{
    public class B2
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

    /// <summary>
    /// B1, B2, B10, B77 and CroResponse all use this class, so every wrapper emits the same fixed
    /// id and type, and only Attributes varies.
    /// </summary>
    public class Data
    {
        [JsonProperty("id")]
        public string Id
        {
            // The empty setter lets the serializer assign id while reading without error, but the
            // value is discarded and the getter still returns B7.
            set
            {
                
            }
            get
            {
                return "B7";

            }
        }

        /// <summary>
        /// Type works the same way: any value read from JSON or assigned is dropped, and
        /// submission-forms is returned.
        /// </summary>
        [JsonProperty("type")]
        
        public string Type { get
            {
                return "submission-forms";
            }
        
        
        set { } }

        [JsonProperty("attributes")]
        public Attributes Attributes { get; set; }
    }

    /// <summary>
    /// Most members are objects or lists, so an unset member serializes as JSON null unless it is
    /// one of the three marked to be ignored when null.
    /// </summary>
    public class Attributes
    {
        [JsonProperty("submissionRegisterEdits")]
        public List<SubmissionRegisterEdit> SubmissionRegisterEdits { get; set; }

        [JsonProperty("submissionDetail")]
        public SubmissionDetail SubmissionDetail { get; set; }

        [JsonProperty("customerUserDetail")]
        public CustomerUserDetail CustomerUserDetail { get; set; }

        [JsonProperty("relatedEntityDetailDto")]
        public RelatedEntityDetailDto RelatedEntityDetailDto { get; set; }

        [JsonProperty("signatureDetail")]
        public SignatureDetail SignatureDetail { get; set; }

        /// <summary>
        /// Attachments are left out entirely while the list is null; an empty list is still written
        /// as [].
        /// </summary>
        [JsonProperty("submissionAttachments", NullValueHandling = NullValueHandling.Ignore)]
        public List<SubmissionAttachment> SubmissionAttachments { get; set; }

        [JsonProperty("submissionAttributes")]
        public List<SubmissionAttribute> SubmissionAttributes { get; set; }


        /// <summary>
        /// Both reference numbers are left out of the JSON while null and are written only once
        /// assigned.
        /// </summary>
        [JsonProperty("submissionReferenceNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string SubmissionReferenceNumber { get; set; }

        [JsonProperty("transactionReferenceNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string TransactionReferenceNumber { get; set; }
    }

    public class SubmissionAttachment
    {
        [JsonProperty("submissionAttachmentType")]
        public SubmissionAttachmentType SubmissionAttachmentType { get; set; }

        [JsonProperty("barcode")]
        public string Barcode { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public class SubmissionAttachmentType
    {
        [JsonProperty("submissionAttachmentTypeId")]
        public long SubmissionAttachmentTypeId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public class CustomerUserDetail
    {
        [JsonProperty("customerUserId")]
        public long CustomerUserId { get; set; }
    }

    public class RelatedEntityDetailDto
    {
        [JsonProperty("entityId")]
        public string EntityId { get; set; }
    }

    /// <summary>
    /// SignatureMethod selects the method by id, and Signatures lists each signer with name, email,
    /// role and signer type.
    /// </summary>
    public class SignatureDetail
    {
        [JsonProperty("signatureMethod")]
        public SignatureMethod SignatureMethod { get; set; }

        [JsonProperty("signatures")]
        public List<Signature> Signatures { get; set; }
    }

    public class SignatureMethod
    {
        [JsonProperty("signatureMethodId")]
        public int SignatureMethodId { get; set; }
    }

    public class Signature
    {
        /// <summary>
        /// NullValueHandling.Ignore cannot drop a long, which is never null, so signatureId is
        /// always written, as 0 when unset. On reading, a JSON null is skipped and the property
        /// keeps 0.
        /// </summary>
        [JsonProperty("signatureId", NullValueHandling = NullValueHandling.Ignore)]
        public long SignatureId { get; set; }

        [JsonProperty("fullName")]
        public string FullName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("signatureRole")]
        public SignatureRole SignatureRole { get; set; }

        [JsonProperty("signerType")]
        public SignerType SignerType { get; set; }
    }

    public class SignatureRole
    {
        [JsonProperty("signatureRoleId")]
        public int SignatureRoleId { get; set; }
    }

    public class SignerType
    {
        [JsonProperty("signerTypeId")]
        public int SignerTypeId
        {
            // Always returns 105, so every Signature serializes signerTypeId 105; values assigned
            // or read from JSON are thrown away by the empty setter.
            get
            {
                return 105;
            }
            set
            {
            }
        }
    }

    /// <summary>
    /// This uses the nested shape (attributeTypeDto, and attributeValuesDtos whose type is an
    /// attributeValueType object), unlike EntityAttribute, which carries its ids as flat numbers.
    /// </summary>
    public class SubmissionAttribute
    {
        [JsonProperty("attributeTypeDto")]
        public AttributeTypeDto AttributeTypeDto { get; set; }

        [JsonProperty("attributeValuesDtos")]
        public List<AttributeValuesDto> AttributeValuesDtos { get; set; }

        [JsonProperty("group")]
        public Group Group { get; set; }
    }

    public class AttributeTypeDto
    {
        [JsonProperty("attributeTypeId")]
        public int AttributeTypeId { get; set; }
    }

    public class AttributeValuesDto
    {
        [JsonProperty("attributeValueType")]
        public AttributeValueType AttributeValueType { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class AttributeValueType
    {
        [JsonProperty("attributeValueTypeId")]
        public int AttributeValueTypeId { get; set; }
    }

    public class Group
    {
        [JsonProperty("attributeGroupId")]
        public int AttributeGroupId { get; set; }
    }

    public class SubmissionDetail
    {
        [JsonProperty("submissionSource")]
        public SubmissionSource SubmissionSource { get; set; }

        [JsonProperty("submissionType")]
        public SubmissionType SubmissionType { get; set; }

        /// <summary>
        /// DateTime is not nullable, so effectiveDate is always written, with the default DateTime
        /// value when never set.
        /// </summary>
        [JsonProperty("effectiveDate")]
        public DateTime EffectiveDate { get; set; }
    }

    public class SubmissionSource
    {
        /// <summary>
        /// Always returns 4; any assigned or deserialized submissionSourceId is ignored, so every
        /// submission carries source 4.
        /// </summary>
        [JsonProperty("submissionSourceId")]
        public int SubmissionSourceId
        {
            get
            {
                return 4;
            }
            set
            {
            }
        }
    }

    public class SubmissionType
    {
        [JsonProperty("submissionTypeId")]
        public int SubmissionTypeId { get; set; }
    }

    /// <summary>
    /// Only registerEditId is always written; every other member is dropped from the JSON while
    /// null, so each edit serializes only the parts that are set.
    /// </summary>
    public class SubmissionRegisterEdit
    {
        /// <summary>
        /// bool? gives three states: null omits the key, while true and false are written
        /// explicitly.
        /// </summary>
        [JsonProperty("isCompanyRegisteredROA", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsCompanyRegisteredRoa { get; set; }

        [JsonProperty("companyNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string CompanyNumber { get; set; }

        [JsonProperty("companyName", NullValueHandling = NullValueHandling.Ignore)]
        public string CompanyName { get; set; }

        /// <summary>
        /// The ROA address and the entity address share the EntityRegisteredAddress shape, and each
        /// is omitted while null.
        /// </summary>
        [JsonProperty("roaRegisteredAddress", NullValueHandling = NullValueHandling.Ignore)]
        public EntityRegisteredAddress ROARegisteredAddress { get; set; }

        [JsonProperty("entityRegisteredAddress", NullValueHandling = NullValueHandling.Ignore)]
        public EntityRegisteredAddress EntityRegisteredAddress { get; set; }

        [JsonProperty("isUpdatedEntityROA", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsUpdatedEntityRoa { get; set; }

        [JsonProperty("addRelationshipList", NullValueHandling = NullValueHandling.Ignore)]
        public List<AddRelationshipList> AddRelationshipList { get; set; }

        [JsonProperty("ceaseRelationshipList", NullValueHandling = NullValueHandling.Ignore)]
        public List<CeaseRelationship> CeaseRelationshipList { get; set; }

        /// <summary>
        /// A plain int, so registerEditId is written even when unset, as 0.
        /// </summary>
        [JsonProperty("registerEditId")]
        public int RegisterEditId { get; set; }

        [JsonProperty("addRelatedEntityList", NullValueHandling = NullValueHandling.Ignore)]
        public List<AddRelatedEntity> AddRelatedEntityList { get; set; }

        [JsonProperty("updateRelationshipList", NullValueHandling = NullValueHandling.Ignore)]
        public List<UpdateRelationship> UpdateRelationshipList { get; set; }

        [JsonProperty("entityReturn", NullValueHandling = NullValueHandling.Ignore)]
        public EntityReturn EntityReturn { get; set; }
    }

    public class EntityReturn
    {
        [JsonProperty("entityReturnTypeId")]
        public int EntityReturnTypeId { get; set; }
    }

    /// <summary>
    /// Links an existing entity, given by id and registration number, to one or more relationship
    /// types.
    /// </summary>
    public class AddRelationshipList
    {
        [JsonProperty("relatedEntityDetail")]
        public RelatedEntityDetail RelatedEntityDetail { get; set; }

        [JsonProperty("relationshipTypeDetailList")]
        public List<RelationshipTypeDetail> RelationshipTypeDetailList { get; set; }
    }

    public class RelatedEntityDetail
    {
        [JsonProperty("entityId")]
        public string EntityId { get; set; }

        [JsonProperty("entityRegNumber")]
        public string EntityRegNumber { get; set; }
    }

    public class RelationshipTypeDetail
    {
        /// <summary>
        /// Nullable, so a relationship type can be sent without a start date; null omits the key.
        /// </summary>
        [JsonProperty("relationshipStartDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RelationshipStartDate { get; set; }

        [JsonProperty("relTypeId")]
        public long RelTypeId { get; set; }
    }

    public class CeaseRelationship
    {
        [JsonProperty("relationshipId")]
        public string RelationshipId { get; set; }
    }

    /// <summary>
    /// None of these members ignores nulls, and several are value types, so every key is always
    /// written: unset value types as their defaults and unset references as null.
    /// </summary>
    public class UpdateRelationship
    {
        [JsonProperty("entityDateOfBirth")]
        public DateTimeOffset EntityDateOfBirth { get; set; }

        [JsonProperty("entityTypeId")]
        public long EntityTypeId { get; set; }

        [JsonProperty("registerId")]
        public long RegisterId { get; set; }

        [JsonProperty("entityProfessionTypeId")]
        public long EntityProfessionTypeId { get; set; }

        [JsonProperty("entityAddress")]
        public EntityRegisteredAddress EntityAddress { get; set; }

        [JsonProperty("entityAttributes")]
        public List<EntityAttribute> EntityAttributes { get; set; }

        [JsonProperty("entityFirstName")]
        public string EntityFirstName { get; set; }

        [JsonProperty("entityLastName")]
        public string EntityLastName { get; set; }

        [JsonProperty("personInd")]
        public bool PersonInd { get; set; }

        [JsonProperty("relationshipTypeDetail")]
        public RelationshipTypeDetail RelationshipTypeDetail { get; set; }

        [JsonProperty("relationshipId")]
        public string RelationshipId { get; set; }
    }

    /// <summary>
    /// address2, address3 and postcode are omitted while null. address1 and city are written as
    /// null if unset, and stateId and countryId are ints written as 0 when unset.
    /// </summary>
    public class EntityRegisteredAddress
    {
        [JsonProperty("address1")]
        public string Address1 { get; set; }

        [JsonProperty("address2", NullValueHandling = NullValueHandling.Ignore)]
        public string Address2 { get; set; }

        [JsonProperty("address3", NullValueHandling = NullValueHandling.Ignore)]
        public string Address3 { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("postcode", NullValueHandling = NullValueHandling.Ignore)]
        public string Postcode { get; set; }

        [JsonProperty("stateId")]
        public int StateId { get; set; }

        [JsonProperty("countryId")]
        public int CountryId { get; set; }
    }

    /// <summary>
    /// Adds a new entity, described by NewEntityDetails, together with its attributes and
    /// relationship types in one item.
    /// </summary>
    public class AddRelatedEntity
    {
        [JsonProperty("entityAttributes")]
        public List<EntityAttribute> EntityAttributes { get; set; }

        [JsonProperty("newEntityDetails")]
        public NewEntityDetails NewEntityDetails { get; set; }

        [JsonProperty("relationshipTypeDetailList")]
        public List<RelationshipTypeDetail> RelationshipTypeDetailList { get; set; }
    }

    /// <summary>
    /// The flat form of an attribute: group, type and each value's type are plain long ids rather
    /// than nested objects.
    /// </summary>
    public class EntityAttribute
    {
        [JsonProperty("attributeGroupId")]
        public long AttributeGroupId { get; set; }

        [JsonProperty("attributeTypeId")]
        public long AttributeTypeId { get; set; }

        [JsonProperty("attributeValues")]
        public List<AttributeValue> AttributeValues { get; set; }
    }

    public class AttributeValue
    {
        [JsonProperty("attributeValueTypeId")]
        public long AttributeValueTypeId { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// As in UpdateRelationship, no member here ignores nulls, so every key is always written,
    /// including a default dateOfBirth when unset.
    /// </summary>
    public class NewEntityDetails
    {
        [JsonProperty("dateOfBirth")]
        public DateTimeOffset DateOfBirth { get; set; }

        [JsonProperty("entityProfessionTypeId")]
        public long EntityProfessionTypeId { get; set; }

        [JsonProperty("entityRegisteredAddress")]
        public EntityRegisteredAddress EntityRegisteredAddress { get; set; }

        [JsonProperty("personInd")]
        public bool PersonInd { get; set; }

        [JsonProperty("registerId")]
        public long RegisterId { get; set; }

        [JsonProperty("entityTypeId")]
        public long EntityTypeId { get; set; }

        [JsonProperty("entityFirstName")]
        public string EntityFirstName { get; set; }

        [JsonProperty("entityLastName")]
        public string EntityLastName { get; set; }
    }

    /// <summary>
    /// FromJson and its ToJson extension call JsonConvert without passing Converter.Settings.
    /// </summary>
    public class Welcome
    {
        public static Welcome FromJson(string json) => JsonConvert.DeserializeObject<Welcome>(json);
    }

    public static class Serialize
    {
        /// <summary>
        /// Declared as an extension method on Welcome, so it is called as instance.ToJson().
        /// </summary>
        public static string ToJson(this Welcome self) => JsonConvert.SerializeObject(self);
    }

    /// <summary>
    /// Internal and static, so these settings are one shared instance visible only within this
    /// assembly.
    /// </summary>
    internal static class Converter
    {
        /// <summary>
        /// MetadataPropertyHandling.Ignore stops $-prefixed properties such as $type from being
        /// read as metadata. DateParseHandling.None keeps date-looking strings as strings when
        /// there is no typed target. IsoDateTimeConverter with AssumeUniversal reads an ISO date
        /// that lacks an offset as UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
           
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            
              Converters=
                {
                       
                   new Newtonsoft.Json.Converters.IsoDateTimeConverter() { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal, }
                }
           
         
        };
    }
}
