using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

using System.Text;

namespace DesktopLicensing

{
    /// <summary>
    /// Checks licence and server keys against the licensing service. ReturnJSON keeps state between
    /// calls: it holds the last raw body received by InvokeAPI or passed to JSONtoClass.
    /// </summary>
    public class LicenseInfo
    {
        #region Properties
        // Service URLs
        // DESKTOPLICENSING_HOST / DESKTOPLICENSING_DEV_HOST, when set, replace the production / development host.
        private string _developmentUrlEURO = (Environment.GetEnvironmentVariable("DESKTOPLICENSING_DEV_HOST") ?? "https://desktop-dev.example") + "/ValidateLicenseKey";
        private string _productionUrlEURO  = (Environment.GetEnvironmentVariable("DESKTOPLICENSING_HOST") ?? "https://desktop.example") + "/ValidateLicenseKey";
        private string _developmentUrlGBP  = (Environment.GetEnvironmentVariable("DESKTOPLICENSING_DEV_HOST") ?? "https://desktop-dev.example") + "/ValidateLicenseKey";
        private string _productionUrlGBP   = (Environment.GetEnvironmentVariable("DESKTOPLICENSING_HOST") ?? "https://desktop.example") + "/ValidateLicenseKey";

        // Basic Authentication credentials
        private readonly string _username = "<API_USERNAME>";
        private readonly string _password = "<API_PASSWORD>";

        // Return JSON response
        string strReturnJSON = "";

        /// <summary>
        /// Overwritten by every InvokeAPI and JSONtoClass call, so with a shared instance it
        /// reflects only the most recent call.
        /// </summary>
        public string ReturnJSON { get { return strReturnJSON; } set { strReturnJSON= value; } }
        #endregion

        #region Public Methods
        /// <summary>
        /// Blank keys return a response with only ErrorMsg set, and no request is made. Otherwise
        /// mode and currency pick the URL case-insensitively. Any mode other than PRODUCTION uses a
        /// development URL, and any currency other than GBP uses a EURO URL.
        /// </summary>
        public RegistrationDLLResponse CheckRegStatusReturnJSON(string licenceKey, string serverKey, string currency = "eur", string mode = "DEVELOPMENT") 
        {
            RegistrationDLLResponse responseData = new RegistrationDLLResponse();

            // Validate inputs
            if (string.IsNullOrEmpty(licenceKey) || string.IsNullOrEmpty(serverKey))
            { 
                responseData.ErrorMsg = "Licence Key and Server Key should not be blank";   
                return responseData; 
            }

            // Construct the request URL
            string requestUrl = BuildRequestUrl(licenceKey, serverKey, currency, mode);

            // Call the API and get the response
            return InvokeAPI(requestUrl);
        }

        /// <summary>
        /// Returns the first component whose Name equals componentName exactly, with case counting.
        /// Returns null when nothing matches or the response has no components. When dllResponse is
        /// null, the error message goes on a new local instance, so the caller sees only the null.
        /// </summary>
        public Component GetComponentDetails(string componentName, RegistrationDLLResponse dllResponse)
        {
            // Extract data from dllResponse
            RegistrationDLLResponse licenseResponse = dllResponse ?? new RegistrationDLLResponse();

            // Safe checking to prevent NullReferenceExceptions
            if (licenseResponse.SubscriptionLicense == null || licenseResponse.SubscriptionLicense.Components == null)
            {
                // Written onto the caller's dllResponse when one was passed, so the caller can
                // read the reason after the null return.
                licenseResponse.ErrorMsg = "Invalid RegistrationDLLResponse";
                return null;
            }
            return licenseResponse.SubscriptionLicense.Components.FirstOrDefault(c => c.Name == componentName);
        }

        /// <summary>
        /// True only when every requested component has a licensed entry with the same
        /// AllocatedQuantity whose Name contains the requested Name (case-sensitive substring).
        /// Example: requested {"Ledger", 3} matches licensed {"Purchase Ledger", 3} but not
        /// {"Purchase Ledger", 5}. An empty components list returns true, because All over no items
        /// is true.
        /// </summary>
        public bool IsValidComponent(List<Component> components, RegistrationDLLResponse dllResponse) 
        {
            // Extract data from dllResponse
            RegistrationDLLResponse licenseResponse = dllResponse ?? new RegistrationDLLResponse();

            // Safe checking to prevent NullReferenceExceptions
            if (components == null || licenseResponse.SubscriptionLicense == null || licenseResponse.SubscriptionLicense.Components == null)
            {
                licenseResponse.ErrorMsg = "Invalid components";
                return false;
            }

            // Check if all components are valid
            return components.All(component =>
                // Check if there exists a matching component in data
                licenseResponse.SubscriptionLicense.Components.Any(c =>
                    // Component has desired properties
                    (c.AllocatedQuantity == component.AllocatedQuantity && c.Name.Contains(component.Name))
                )
            );
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds the request URL based on the provided keys and settings.
        /// </summary>
        private string BuildRequestUrl(string licenceKey, string serverKey, string currency, string mode)
        {
            string baseUrl;
            // mode and currency must not be null, because ToUpper on null throws. "production" and
            // "Production" both select production. Any other value, including a misspelling, falls
            // through to development.
            if (mode.ToUpper() == "PRODUCTION")
            {
                baseUrl = (currency.ToUpper() == "GBP") ? _productionUrlGBP : _productionUrlEURO;
            }
            else
            {
                // Development
                baseUrl = (currency.ToUpper() == "GBP") ? _developmentUrlGBP : _developmentUrlEURO;
            }

            // currency goes into the query with the caller's casing. Example: mode "production"
            // and currency "gbp" give the GBP production URL followed by
            // ?licensekey=...&serverkey=...&currency=gbp.
            return $"{baseUrl}?licensekey={licenceKey}&serverkey={serverKey}&currency={currency}";
        }

        /// <summary>
        /// Invokes the API and returns the response.
        /// </summary>
        private RegistrationDLLResponse InvokeAPI(string requestUrl)
        {
            // Created up front so that a WebException still returns an object, carrying only
            // ErrorMsg.
            RegistrationDLLResponse responseData = new RegistrationDLLResponse();

            try
            {
                // Create the request
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
                request.Method = "GET";

                // Set Basic Authentication header
                SetBasicAuthentication(request);

                // Get the response
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
                {
                    string jsonResponse = reader.ReadToEnd();
                    // Stored before deserializing, so callers can read the body as received.
                    ReturnJSON = jsonResponse;

                    // Deserialize the response
                    responseData = JsonConvert.DeserializeObject<RegistrationDLLResponse>(jsonResponse,
                        new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                }
            }
            catch (WebException)
            {
                // GetResponse throws WebException both for network failures and for non-success
                // HTTP statuses, so all of them end here with the same message. Other exceptions,
                // including JSON parse errors, reach the caller.
                responseData.ErrorMsg = "Error";
            }

            return responseData;
        }

        /// <summary>
        /// Deserializes a JSON string.
        /// </summary>
        public RegistrationDLLResponse JSONtoClass(string strJSON)
        {
            // Parses a body obtained elsewhere with the same settings as InvokeAPI. A parse error
            // comes back as ErrorMsg on an otherwise empty response instead of being thrown.
            RegistrationDLLResponse response = new RegistrationDLLResponse();
            try
            {
                // Set before parsing, so ReturnJSON holds the input even when parsing fails.
                ReturnJSON =strJSON;
                response = JsonConvert.DeserializeObject<RegistrationDLLResponse>(strJSON,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
            catch (WebException)
            {
            }
            catch (Exception ex)
            {
                response.ErrorMsg = "Error: " + ex.Message;
            }
            return response;
        }

        /// <summary>
        /// Writes with default settings, so null properties are emitted, unlike the Ignore setting
        /// used when reading.
        /// </summary>
        public string ClasstoJSON(object obj)
        {
            if (obj == null)
            {
                return ""; // Return empty string instead of "null"
            }
            return JsonConvert.SerializeObject(obj);  
        }

        /// <summary>
        /// Sets Basic Authentication on the HTTP request.
        /// </summary>
        private void SetBasicAuthentication(HttpWebRequest request)
        {
            // The credentials are encoded as ASCII before base64, so any non-ASCII character
            // becomes '?'. Setting the header directly sends it on the first request without
            // waiting for a 401 challenge.
            string authInfo = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(_username + ":" + _password));
            request.Headers["Authorization"] = "Basic " + authInfo;
        }

        /// <summary>
        /// Handles WebExceptions and stores the error message on the response.
        /// </summary>
        private void HandleWebException(WebException ex, RegistrationDLLResponse data)
        {
            // A server that answered with an error status supplies its body as the message.
            // Failures with no response, such as timeouts or name resolution, fall back to the
            // exception text.
            if (ex.Response is HttpWebResponse errorResponse)
            {
                using (Stream errorStream = errorResponse.GetResponseStream())
                using (StreamReader errorReader = new StreamReader(errorStream, System.Text.Encoding.UTF8))
                {
                    string errorResponseContent = errorReader.ReadToEnd();
                    data.ErrorMsg = "Request error: " + errorResponseContent;
                }
            }
            else
            {
                data.ErrorMsg = "Request error: " + ex.Message;
            }
        }
        #endregion
    }
    /// <summary>
    /// Shape of the licensing service reply. ErrorMsg is filled in by this library when validation
    /// or the request fails.
    /// </summary>
    public class RegistrationDLLResponse
    {
        /// <summary>
        /// Timestamp when request was evaluated
        /// </summary>
        [JsonProperty("timestamp")]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Version of the License Manager API
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// Host name
        /// </summary>
        [JsonProperty("host")]
        public string Host { get; set; }

        /// <summary>
        /// Host environment (production or sandbox)
        /// </summary>
        [JsonProperty("environment")]
        public string Environment { get; set; }

        /// <summary>
        /// License Key status
        /// </summary>
        [JsonProperty("licensekey_is_valid")]
        public bool LicenseKeyIsValid { get; set; }

        /// <summary>
        /// Server Key status
        /// </summary>
        [JsonProperty("serverkey_is_valid")]
        public bool ServerKeyIsValid { get; set; }

        /// <summary>
        /// Type (Serial or Subscription)
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Subscription License Data (only available for Subscription types)
        /// </summary>
        [JsonProperty("subscription_license")]
        public SubscriptionLicense SubscriptionLicense { get; set; }

        /// <summary>
        /// Error message for any exception returned from DLL
        /// </summary>
        public string ErrorMsg { get; set; }
    }

    public class Customer
    {
        /// <summary>
        /// Reference
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Reference to Parent, for use when customer has a entity that belongs to another customer
        /// </summary>
        [JsonProperty("parent_id")]
        public object ParentId { get; set; }
    }

    public class ProductFamily
    {
        /// <summary>
        /// Description of Product Family
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Product Family Short Code
        /// </summary>
        [JsonProperty("handle")]
        public string Handle { get; set; }

        /// <summary>
        /// Reference
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Name of Product Family
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class Product
    {
        /// <summary>
        /// Description of Product
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("expiration_interval_unit")]
        public string ExpirationIntervalUnit { get; set; }

        [JsonProperty("expiration_interval")]
        public object ExpirationInterval { get; set; }

        /// <summary>
        /// Product Short Code
        /// </summary>
        [JsonProperty("handle")]
        public string Handle { get; set; }

        /// <summary>
        /// Reference
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("interval_unit")]
        public string IntervalUnit { get; set; }

        [JsonProperty("interval")]
        public int Interval { get; set; }

        /// <summary>
        /// Name of product
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("product_family")]
        public ProductFamily ProductFamily { get; set; }
    }

    /// <summary>
    /// IsValidComponent compares AllocatedQuantity and Name; GetComponentDetails looks up by Name.
    /// </summary>
    public class Component
    {
        [JsonProperty("allocated_quantity")]
        public int AllocatedQuantity { get; set; }

        [JsonProperty("component_handle")]
        public string ComponentHandle { get; set; }

        [JsonProperty("description")]
        public object Description { get; set; }

        [JsonProperty("kind")]
        public string Kind { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("product_family_handle")]
        public string ProductFamilyHandle { get; set; }

        [JsonProperty("subscription_id")]
        public int SubscriptionId { get; set; }

        [JsonProperty("unit_name")]
        public string UnitName { get; set; }
    }

    /// <summary>
    /// Non-nullable DateTime fields stay at DateTime.MinValue when absent or null. Fields typed as
    /// object hold whatever JSON token arrives, for example a JValue or JObject.
    /// </summary>
    public class SubscriptionLicense
    {
        [JsonProperty("activated_at")]
        public object ActivatedAt { get; set; }

        [JsonProperty("cancel_at_end_of_period")]
        public bool CancelAtEndOfPeriod { get; set; }

        [JsonProperty("canceled_at")]
        public object CanceledAt { get; set; }

        [JsonProperty("cancellation_message")]
        public object CancellationMessage { get; set; }

        [JsonProperty("cancellation_method")]
        public object CancellationMethod { get; set; }

        [JsonProperty("current_period_ends_at")]
        public DateTime CurrentPeriodEndsAt { get; set; }

        [JsonProperty("current_period_started_at")]
        public DateTime CurrentPeriodStartedAt { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("delayed_cancel_at")]
        public object DelayedCancelAt { get; set; }

        [JsonProperty("expires_at")]
        public object ExpiresAt { get; set; }

        [JsonProperty("group")]
        public object Group { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("license_renewal_date")]
        public DateTime LicenseRenewalDate { get; set; }

        [JsonProperty("next_assessment_at")]
        public DateTime NextAssessmentAt { get; set; }

        [JsonProperty("on_hold_at")]
        public object OnHoldAt { get; set; }

        [JsonProperty("scheduled_cancellation_at")]
        public object ScheduledCancellationAt { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("trial_ended_at")]
        public DateTime? TrialEndedAt { get; set; }

        [JsonProperty("trial_started_at")]
        public DateTime? TrialStartedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty("customer")]
        public Customer Customer { get; set; }

        [JsonProperty("product")]
        public Product Product { get; set; }
        [JsonProperty("components")]
        public List<Component> Components { get; set; }
    }

    public class RegistrationData
    {
        public string OptionName { get; set; }
        public string OptionCount { get; set; }
    }
}
