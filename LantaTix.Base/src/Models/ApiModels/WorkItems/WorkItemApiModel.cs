using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// A work item as the service returns it; its links arrive under "relations".
    /// </summary>
    public class WorkItemApiModel
    {
        #region Properties

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("fields")]
        public WorkItemFieldsApiModel Fields { get; set; }

        [JsonProperty("relations")]
        public List<LinkApiModel> Links { get; set; }

        #endregion
    }
}
