/*
 * Defines the B77 request wrapper and the CroResponse shape read back, which holds a Data payload
 * plus a list of errors. Each error has a title, a detail and an about link parsed as a Uri.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CROCallDotNet.VelroVo
{
    public class B77
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }
   

    /// <summary>
    /// Data here is VelroVo.Data, so a parsed response's id and type always read B7 and
    /// submission-forms, whatever the JSON holds.
    /// </summary>
    public class CroResponse
    {
        [JsonProperty("data")]
        public Data Data { get; set; }

        [JsonProperty("errors")]
        public List<CROError> Errors { get; set; }
    }

    public class CROError
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("detail")]
        public string Detail { get; set; }

        [JsonProperty("links")]
        public Links Links { get; set; }
    }

    public class Links
    {
        [JsonProperty("about")]
        public Uri About { get; set; }
    }
}
