using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// One JSON Patch operation; a null Value is still written, as "remove" expects.
    /// </summary>
    public class OperationApiModel
    {
        #region Properties

        [JsonProperty("op")]
        public string Operation { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("value")]
        public object Value { get; set; }

        #endregion
    }
}
