/*
 * Carries the registration service's reply (message text, numeric error code and optional renewal
 * date), used both for serialized JSON error replies and for building the XML response.
 */
using System;
using Newtonsoft.Json;

namespace IxbeRa
{
    class RegistrationResponse
    {
        [JsonProperty("message",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string message{ get; set; }
        [JsonProperty("errorCode",Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int errorCode{ get; set; }
        [JsonProperty("renewalDate", NullValueHandling = NullValueHandling.Ignore)]
        public System.Nullable<DateTime> renewalDate{ get; set; }

    }
   
}
