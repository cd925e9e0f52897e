/*
 * Wraps the shared VelroVo.Data payload, whose id always reads B7, under the data key.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CROCallDotNet.VelroVo
{
    public class B1
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

   
}
