/*
 * Holds a message and an error code mapped from JSON by Newtonsoft.Json; the class is visible only
 * within this assembly.
 */
using Newtonsoft.Json;
namespace CROCallDotNet 
{
    internal class RegistrationResponse{
        [JsonProperty("message", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string message { get; set; }
        /// <summary>
        /// With NullValueHandling.Ignore, a JSON null for this int is skipped instead of failing,
        /// so errorCode keeps its default of 0.
        /// </summary>
        [JsonProperty("errorCode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int errorCode { get; set; }
    }
}
