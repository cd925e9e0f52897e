/*
 * Same shape as B1: one shared Data payload serialized under the data key.
 */
using Newtonsoft.Json;

namespace CROCallDotNet.VelroVo
{
    public class B10
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

}
