using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// Result of a work item search; each hit carries only its id.
    /// </summary>
    public class SearchedWorkItemsApiModel
    {
        #region Properties

        [JsonProperty("results")]
        public List<SearchedWorkItemApiModel> WorkItems { get; set; }

        #endregion
    }

    public class SearchedWorkItemApiModel
    {
        [JsonProperty("fields")]
        public SearchedWorkItemFieldsApiModel Fields { get; set; }
    }

    public class SearchedWorkItemFieldsApiModel
    {
        [JsonProperty("system.id")]
        public string SystemId { get; set; }
    }
}
