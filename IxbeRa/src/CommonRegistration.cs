/*
 * Holds one registration request, filled from an XML Registration element and serialized by
 * Newtonsoft.Json into the body that is POSTed to the registration API. Each member maps to a
 * camel-case JSON name through JsonProperty. Null members are left out of the JSON, so only values
 * set while reading the XML are sent. Text details are public fields, while the counts of clients,
 * users and modules are nullable int properties, so an absent element stays null rather than
 * becoming 0.
 */
using System;

using Newtonsoft.Json;

namespace IxbeRa
{
    /// <summary>
    /// Filled in by CreateJSON_Body, which requires SerialNo, product, computerName and a renewal
    /// date other than 0001-01-01 before it serializes; every other member is optional.
    /// </summary>
    class CommonRegistration
    {
        [JsonProperty("practiceName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string practiceName;
        [JsonProperty("email", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string email;
        /// <summary>
        /// The member is SerialNo but the JSON name is serialNo, and it is filled from a
        /// SerialNumber element; the name given here is the one the API receives.
        /// </summary>
        [JsonProperty("serialNo", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SerialNo;
        /// <summary>
        /// Filled from the PracticeCode element, not from an element named after this member.
        /// </summary>
        [JsonProperty("clientCode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string clientCode;
        [JsonProperty("product", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string product;
        [JsonProperty("computerName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string computerName;
        /// <summary>
        /// A DateTime is never null, so NullValueHandling.Ignore never drops it and it is always
        /// written. With the yyyy-MM-dd DateFormatString used by CreateJSON_Body, 31 March 2025 is
        /// sent as "2025-03-31".
        /// </summary>
        [JsonProperty("renewalDate", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTime renewalDate;
        [JsonProperty("productVersion", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string productVersion;
        
        /// <summary>
        /// Each count stays null until its XML element is read. SetIntegerValue turns unreadable
        /// text into 0, so an element holding "abc" sends 0, while a missing element sends nothing.
        /// </summary>
        [JsonProperty("numberofBookkeepingClients",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> numberofBookkeepingClients{ get; set; }
        [JsonProperty("numberofCreditUnionClients",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> numberofCreditUnionClients{ get; set; }
        [JsonProperty("numberofCharityClients",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> numberofCharityClients{ get; set; }
        [JsonProperty("coreModulesUsers",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> coreModulesUsers{ get; set; }
        [JsonProperty("bookKeepingUsers",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> bookKeepingUsers{ get; set; }
        [JsonProperty("fixedAssetRegisterUsers",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> fixedAssetRegisterUsers{ get; set; }
        [JsonProperty("loanRegisterUsers",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> loanRegisterUsers{ get; set; }
        [JsonProperty("workingPaperUsers",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> workingPaperUsers{ get; set; }
        [JsonProperty("icaiPackDatasets",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> icaiPackDatasets{ get; set; }
        /// <summary>
        /// This count and the module counts after it are filled from elements whose names end in
        /// USER, such as ContactUser and BillingUser, which differ from the JSON names.
        /// </summary>
        [JsonProperty("contactManagement",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> contactManagement{ get; set; }
        [JsonProperty("billingManagementandFeesLedger",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> billingManagementandFeesLedger { get; set; }
        [JsonProperty("jobProjectManagement",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> jobProjectManagement{ get; set; }
        [JsonProperty("marketingandOpportunityManagement",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> marketingandOpportunityManagement{ get; set; }
        [JsonProperty("financialandNominalLedger",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> financialandNominalLedger{ get; set; }
        [JsonProperty("purchaseLedger",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> purchaseLedger{ get; set; }
        [JsonProperty("multicurrency",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> multicurrency{ get; set; }
        [JsonProperty("clientAccounting",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> clientAccounting{ get; set; }
        [JsonProperty("documentManagement",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> documentManagement{ get; set; }
        [JsonProperty("deadlineManagement",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> deadlineManagement{ get; set; }
        [JsonProperty("fundManagement",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> fundManagement{ get; set; }
        /// <summary>
        /// Set by both NumberUsers and NoUsers; when both appear, the one that comes later in the
        /// XML wins.
        /// </summary>
        [JsonProperty("noOfUsers",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> noOfUsers{ get; set; }
        /// <summary>
        /// Filled from the NumberClients element.
        /// </summary>
        [JsonProperty("noOfCompanies",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> noOfCompanies{ get; set; }
        /// <summary>
        /// Set by both NumberStaff and NoStaffs, with the one read last winning; the JSON name is
        /// noStaff.
        /// </summary>
        [JsonProperty("noStaff", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<int> noStaff { get; set; }
    }
     
}
