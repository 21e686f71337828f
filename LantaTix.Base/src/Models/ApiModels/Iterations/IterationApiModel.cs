/*
 * One iteration as Json.NET deserializes it: id, name, path and url as strings, plus a nested
 * attributes object that stays null when the JSON lacks it.
 */
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.Iterations
{
    #region using

    #endregion

    public class IterationApiModel
    {
        #region Properties

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("attributes")]
        public IterationAttributesApiModel Attributes { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        #endregion
    }
}
