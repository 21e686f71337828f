/*
 * Holds an icon's id and address, mapped to JSON keys "id" and "url" by Newtonsoft.Json.
 */
using System;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    public class Icon
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Newtonsoft.Json converts the "url" string into a Uri.
        /// </summary>
        [JsonProperty("url")]
        public Uri Url { get; set; }
    }
}
