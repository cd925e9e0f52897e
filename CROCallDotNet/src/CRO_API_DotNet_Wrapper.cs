/*
 * Plain data classes that mirror JSON replies, so a JSON serializer such as Json.NET can bind them
 * by property name. One small group (Authentication, Data, Attributes) holds an access and refresh
 * token pair. The other group starts at b1RootObject and goes through b1Data and b1Attributes into
 * a submission with its draft, status, related entity, signatures, fees, attachments, attributes
 * and payment. Most leaves are id-and-description lookup pairs, and country, state and city nest
 * in chains. The classes hold no logic and share no state: what gets filled depends only on the
 * incoming property names.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace CROCallDotNet
{
    /// <summary>
    /// Innermost part of the token reply, read as authentication.data.attributes; either token
    /// stays null if the reply omits it.
    /// </summary>
    public class Attributes
    {
        public string accessToken { get; set; }
        public string refreshToken { get; set; }
    }
    /// <summary>
    /// Envelope with a type string plus the token attributes, the same data/type/attributes nesting
    /// that b1Data uses for submissions.
    /// </summary>
    public class Data
    {
        public string type { get; set; }
        public Attributes attributes { get; set; }
    }
    /// <summary>
    /// Root of the token reply. Each level can be null when the JSON lacks that key, so reading
    /// accessToken needs a null check at data and at attributes.
    /// </summary>
    public class Authentication
    {
        public Data data { get; set; }
    }
    /// <summary>
    /// Both draft fields are strings, so they keep whatever format the reply uses, leading zeros
    /// included, with no numeric parsing.
    /// </summary>
    public class b1SubmissionDraftDetail
    {
        public string submissionDraftBatchReferenceNumber { get; set; }
        public string submissionDraftId { get; set; }
    }
    /// <summary>
    /// Submission header. Apart from the scalar strings and the priority flag, each member is a
    /// nested lookup object that a caller must null-check before reading its description.
    /// </summary>
    public class b1SubmissionDetail
    {
        public string submissionId { get; set; }
        /// <summary>
        /// An absent outputMethod leaves null here, while an absent hasHighPriority just reads as
        /// false, so the two cases are not told apart the same way.
        /// </summary>
        public b1OutputMethod outputMethod { get; set; }
        public bool hasHighPriority { get; set; }
        public string barcode { get; set; }
        public string referenceNumber { get; set; }
        public b1SubmissionSource submissionSource { get; set; }
        public b1SubmissionStatus submissionStatus { get; set; }
        public b1SubmissionType submissionType { get; set; }
        public b1RegistryBranch registryBranch { get; set; }
        /// <summary>
        /// Held as a string like submissionId; null when the reply has no related submission.
        /// </summary>
        public string relatedSubmissionId { get; set; }
    }
    /// <summary>
    /// Typical lookup pair: a numeric id, which is 0 when the JSON omits it, plus its display text.
    /// </summary>
    public class b1OutputMethod
    {
        public int outputMethodId { get; set; }
        public string description { get; set; }
    }
    public class b1SubmissionSource
    {
        public int submissionSourceId { get; set; }
        public string description { get; set; }
    }
    /// <summary>
    /// Unlike the other lookups it has no id member, so only the description of a status is kept.
    /// </summary>
    public class b1SubmissionStatus
    {
        public string description { get; set; }
    }
    /// <summary>
    /// Submission type that also names its register, giving a two-level path
    /// submissionType.register.description.
    /// </summary>
    public class b1SubmissionType
    {
        public int submissionTypeId { get; set; }
        public b1Register register { get; set; }
        public string description { get; set; }
    }
    public class b1Register
    {
        public int registerId { get; set; }
        public string description { get; set; }
    }
    public class b1RegistryBranch
    {
        public int registryBranchId { get; set; }
        public string description { get; set; }
    }
    /// <summary>
    /// Start of a three-level place chain: b1CityDto to StateDto to b1CountryDto, each with its own
    /// numeric id.
    /// </summary>
    public class b1CityDto
    {
        public int cityId { get; set; }
        public StateDto stateDto { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }
    public class b1CountryDto
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }
    public class StateDto
    {
        public int stateId { get; set; }
        public b1CountryDto countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    } 

    /// <summary>
    /// An address entry of an entity. isCurrent reads false when the JSON omits it, and addressDto
    /// is the memberless b1AddressDto, so only the ids, the type and the flag carry data.
    /// </summary>
    public class b1OtherAddress
    {
        public int otherAddressId { get; set; }
        public string entityId { get; set; }
        public b1OtherAddressTypeDto otherAddressTypeDto { get; set; }
        public b1AddressDto addressDto { get; set; }
        public Boolean isCurrent { get; set; }
    }
    
    public class b1OtherAddressTypeDto
    {
        public int otherAddressTypeId { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// The numbered country classes (b1CountryDto2 to b1CountryDto13, and b1Country) all have the
    /// same three members. Binding goes by property name, so any of them reads the same JSON, but
    /// editing one does not change the others.
    /// </summary>
    public class b1CountryDto2
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Pairs with b1CountryDto2; each numbered state class is tied to its own numbered country
    /// class in the same way.
    /// </summary>
    public class b1StateDto2
    {
        public int stateId { get; set; }
        public b1CountryDto2 countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto3
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Both the identification number and its type are plain strings, with no lookup object for the
    /// type.
    /// </summary>
    public class b1Identification
    {
        public string number { get; set; }
        public string identificationType { get; set; }
    }

    public class b1CountryDto4
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1StateDto3
    {
        public int stateId { get; set; }
        public b1CountryDto4 countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Second city chain: b1CityDto2 to b1StateDto3 to b1CountryDto4.
    /// </summary>
    public class b1CityDto2
    {
        public int cityId { get; set; }
        public b1StateDto3 stateDto { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto5
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1StateDto4
    {
        public int stateId { get; set; }
        public b1CountryDto5 countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto6
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto7
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1StateDto5
    {
        public int stateId { get; set; }
        public b1CountryDto7 countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Third city chain: b1CityDto3 to b1StateDto5 to b1CountryDto7.
    /// </summary>
    public class b1CityDto3
    {
        public int cityId { get; set; }
        public b1StateDto5 stateDto { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto8
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1StateDto6
    {
        public int stateId { get; set; }
        public b1CountryDto8 countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto9
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// The id member is named entityProfessionTypeId, so a JSON key called professionTypeId would
    /// not fill it and it would stay 0.
    /// </summary>
    public class b1ProfessionType
    {
        public int entityProfessionTypeId { get; set; }
        public string description { get; set; }
    }

    public class b1CountryDto10
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1StateDto7
    {
        public int stateId { get; set; }
        public b1CountryDto10 countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Fourth city chain: b1CityDto4 to b1StateDto7 to b1CountryDto10.
    /// </summary>
    public class b1CityDto4
    {
        public int cityId { get; set; }
        public b1StateDto7 stateDto { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto11
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1StateDto8
    {
        public int stateId { get; set; }
        public b1CountryDto11 countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto12
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Entity status lookup; as with the others, the id is named after the lookup (entityStatusId),
    /// and that exact name must appear in the JSON.
    /// </summary>
    public class b1Status
    {
        public int entityStatusId { get; set; }
        public string description { get; set; }
    }

    public class b1Register2
    {
        public int registerId { get; set; }
        public string description { get; set; }
    }

    public class b1Register3
    {
        public int registerId { get; set; }
        public string description { get; set; }
    }

    public class b1Country
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1CountryDto13
    {
        public int countryId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class b1State
    {
        public int stateId { get; set; }
        public b1CountryDto13 countryDto { get; set; }
        public string acronym { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Foreign registration of an entity: where it is registered (country and optional state) and
    /// under what name and number there.
    /// </summary>
    public class ForeignEntity
    {
        public b1Country country { get; set; }
        public b1State state { get; set; }
        public string registeredName { get; set; }
        public string registeredNumber { get; set; }
    }

    public class b1NameReservationPurpose
    {
        public int nameReservationPurposeId { get; set; }
        public string description { get; set; }
    }

    public class b1AttributeTypeDto
    {
        public int attributeTypeId { get; set; }
        public string description { get; set; }
    }

    public class b1AttributeValueType
    {
        public int attributeValueTypeId { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// value is always a string whatever dataTypeId says, so for an entry with dataTypeId of a
    /// number kind and value "12" the caller still gets the text "12" and must convert it.
    /// </summary>
    public class b1AttributeValuesDto
    {
        public int attributeValueId { get; set; }
        public int attributeItemId { get; set; }
        public b1AttributeValueType attributeValueType { get; set; }
        public int dataTypeId { get; set; }
        public string description { get; set; }
        public string value { get; set; }
    }

    public class b1Group
    {
        public int attributeGroupId { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// One attribute of an entity: its type, the list of values for it and the group it is shown
    /// in. The list is null, not empty, when the key is absent.
    /// </summary>
    public class b1EntityAttribute
    {
        public int attributeItemId { get; set; }
        public b1AttributeTypeDto attributeTypeDto { get; set; }
        public List<b1AttributeValuesDto> attributeValuesDtos { get; set; }
        public b1Group group { get; set; }
    }

    /// <summary>
    /// Full record of the entity a submission is about. Person fields (title, names, suffix) and
    /// organisation fields (registeredName, registeredNumber) sit side by side, and any that the
    /// reply leaves out stay null.
    /// </summary>
    public class b1RelatedEntityDetailDto
    {

        public string entityId { get; set; }
        public string description { get; set; }
        public string title { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string suffix { get; set; }
        public string registeredEmail { get; set; }
        public string registeredName { get; set; }
        public string registeredNumber { get; set; }
        /// <summary>
        /// Both address members use classes with no properties, so the nested address fields of the
        /// reply are not kept on this object.
        /// </summary>
        public b1RegisteredAddress registeredAddress { get; set; }
        public b1MailingAddress mailingAddress { get; set; }
        /// <summary>
        /// List of other addresses, each with its own isCurrent flag, so a caller wanting the
        /// current one has to filter the list.
        /// </summary>
        public List<b1OtherAddress> otherAddresses { get; set; }
        public b1ProfessionType professionType { get; set; }
        public b1Status status { get; set; }
        public EntityType entityType { get; set; }
        public b1Register3 register { get; set; }
        public ForeignEntity foreignEntity { get; set; }
        public b1NameReservationPurpose nameReservationPurpose { get; set; }
        public List<b1EntityAttribute> entityAttributes { get; set; }

    }

    /// <summary>
    /// Entity type lookup that also names its register through b1Register2.
    /// </summary>
    public class b1EntityType
    {
        public int entityTypeId { get; set; }
        public string description { get; set; }
        public b1Register2 register { get; set; }
    }

    public class b1SignatureMethod
    {
        public int signatureMethodId { get; set; }
        public string description { get; set; }
    }

    public class b1SignatureRole
    {
        public int signatureRoleId { get; set; }
        public string description { get; set; }
    }

    public class b1SignerType
    {
        public int signerTypeId { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// One signer. signatureDate is a non-nullable DateTime, so when the JSON omits it the value is
    /// DateTime.MinValue rather than null. In the same way a missing signatureDocumentId reads 0
    /// and a missing isSigned reads false.
    /// </summary>
    public class b1Signature
    {
        public int signatureId { get; set; }
        public string fullName { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public b1SignatureRole signatureRole { get; set; }
        public b1SignerType signerType { get; set; }
        public string companyNumber { get; set; }
        public string signatureReference { get; set; }
        public int signatureDocumentId { get; set; }
        public Boolean isSigned { get; set; }
        public DateTime signatureDate { get; set; }
    }

    /// <summary>
    /// Method, optional return reason and the list of signers; signatures is null when the key is
    /// absent.
    /// </summary>
    public class b1SignatureDetail
    {
        public b1SignatureMethod signatureMethod { get; set; }
        public string signatoryReturnReason { get; set; }
        public List<b1Signature> signatures { get; set; }
    }

    /// <summary>
    /// All three transaction references are kept as strings; paymentReference also appears on
    /// b1PaymentCommand and b1PaymentItem.
    /// </summary>
    public class b1TransactionDetail
    {
        public string transactionReferenceNumber { get; set; }
        public string externalTransactionReferenceNumber { get; set; }
        public string paymentReference { get; set; }
    }

    public class b1Register4
    {
        public int registerId { get; set; }
        public string description { get; set; }
    }

    public class b1SubmissionType2
    {
        public int submissionTypeId { get; set; }
        public b1Register4 register { get; set; }
        public string description { get; set; }
    }

    public class b1TransactionItemType
    {
        public int transactionItemTypeId { get; set; }
        public string description { get; set; }
        public string code { get; set; }
    }

    /// <summary>
    /// One fee line. No total is stored: with quantity 3 and itemFee 20.0 the line amount of 60.0
    /// has to be worked out from these two fields.
    /// </summary>
    public class b1SubmissionFee
    {
        public int quantity { get; set; }
        public double itemFee { get; set; }
        public string feeNarrative { get; set; }
        public b1SubmissionType2 submissionType { get; set; }
        public b1TransactionItemType transactionItemType { get; set; }
        public Boolean isAddhoc { get; set; }
    }

    public class b1SubmissionAttachmentType
    {
        public int submissionAttachmentTypeId { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Attachment slot of a submission. isRequired and isReceiveRequired default to false when
    /// missing, so an absent flag reads as not required.
    /// </summary>
    public class b1SubmissionAttachment
    {
        public int submissionAttachmentId { get; set; }
        public string submissionId { get; set; }
        public Boolean isRequired { get; set; }
        public Boolean isReceiveRequired { get; set; }
        public b1SubmissionAttachmentType submissionAttachmentType { get; set; }
        public string barcode { get; set; }
        public string signedBarcode { get; set; }
        public string description { get; set; }
    }

    public class b1AttributeTypeDto2
    {
        public int attributeTypeId { get; set; }
        public string description { get; set; }
    }

    public class b1AttributeValueType2
    {
        public int attributeValueTypeId { get; set; }
        public string description { get; set; }
    }

    public class b1AttributeValuesDto2
    {
        public int attributeValueId { get; set; }
        public int attributeItemId { get; set; }
        public b1AttributeValueType2 attributeValueType { get; set; }
        public int dataTypeId { get; set; }
        public string description { get; set; }
        public string value { get; set; }
    }

    public class b1Group2
    {
        public int attributeGroupId { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Same shape as b1EntityAttribute, but built from its own numbered types (b1AttributeTypeDto2,
    /// b1AttributeValuesDto2, b1Group2).
    /// </summary>
    public class b1SubmissionAttribute
    {
        public int attributeItemId { get; set; }
        public b1AttributeTypeDto2 attributeTypeDto { get; set; }
        public List<b1AttributeValuesDto2> attributeValuesDtos { get; set; }
        public b1Group2 group { get; set; }
    }

    public class b1PaymentType
    {
        public int paymentTypeId { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// One payment. paymentProviderResponseJson keeps the provider's reply as raw JSON text, not as
    /// parsed objects, so reading inside it needs a second deserialisation.
    /// </summary>
    public class b1PaymentItem
    {
        public double paymentAmount { get; set; }
        public string paymentReference { get; set; }
        public b1PaymentType paymentType { get; set; }
        public string stripeToken { get; set; }
        public string paymentProviderResponseJson { get; set; }
    }

    /// <summary>
    /// Payments grouped under one external transaction reference; paymentItems may hold several
    /// items of different paymentType.
    /// </summary>
    public class b1Payment
    {
        public string exTransactionReferenceNumber { get; set; }
        public List<b1PaymentItem> paymentItems { get; set; }
    }

    /// <summary>
    /// Payment block placed inside the submission attributes, combining the transaction reference,
    /// the payment and a response hash string.
    /// </summary>
    public class b1PaymentCommand
    {
        public string transactionReferenceNumber { get; set; }
        public b1Payment payment { get; set; }
        public string paymentReference { get; set; }
        public string responseHash { get; set; }
    }

    /// <summary>
    /// Body of a submission reply that gathers every section. Each section is independent and may
    /// be null, so code reading one section cannot rely on another being present.
    /// </summary>
    public class b1Attributes
    {
        /// <summary>
        /// Declared as List&lt;object&gt;, so with Json.NET each element becomes an untyped JSON
        /// token (for example a JObject) rather than a typed class.
        /// </summary>
        public List<object> submissionRegisterEdits { get; set; }
        public b1SubmissionDraftDetail submissionDraftDetail { get; set; }
        public b1SubmissionDetail submissionDetail { get; set; }
        public b1CustomerUserDetail customerUserDetail { get; set; }
        public b1RelatedEntityDetailDto relatedEntityDetailDto { get; set; }
        public b1SignatureDetail signatureDetail { get; set; }
        public b1TransactionDetail transactionDetail { get; set; }
        public List<b1SubmissionFee> submissionFees { get; set; }
        public List<b1SubmissionAttachment> submissionAttachments { get; set; }
        public List<b1SubmissionAttribute> submissionAttributes { get; set; }
        public List<int> allowedAttributeTypeIds { get; set; }
        public b1PaymentCommand paymentCommand { get; set; }
        public string payerName { get; set; }
        public string payerEmail { get; set; }
        public string accessCode { get; set; }
    }

    /// <summary>
    /// Same id/type/attributes envelope as Data in the token reply, but with the submission
    /// attributes and an id string.
    /// </summary>
    public class b1Data
    {
        public string id { get; set; }
        public string type { get; set; }
        public b1Attributes attributes { get; set; }
    }

    /// <summary>
    /// Entry point for a submission reply: read root.data.attributes, checking each level for null.
    /// </summary>
    public class b1RootObject
    {
        public b1Data data { get; set; }
    }

    /// <summary>
    /// Address parts of a B1 reply. Only deserialised into b1RootObject; no caller reads them.
    /// </summary>
    public class b1AddressDto
    {
    }
    /// <summary>
    /// Memberless, so a registeredAddress object in the reply ends up as an empty instance, or null
    /// when the key is absent.
    /// </summary>
    public class b1RegisteredAddress
    {
    }
    /// <summary>
    /// Memberless like b1RegisteredAddress; only whether the mailing address was present at all can
    /// be told.
    /// </summary>
    public class b1MailingAddress
    {
    }
    /// <summary>
    /// Memberless, so the customer user section of b1Attributes keeps no fields, only a non-null or
    /// null instance.
    /// </summary>
    public class b1CustomerUserDetail
    {
    }
}
