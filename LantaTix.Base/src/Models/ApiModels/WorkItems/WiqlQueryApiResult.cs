using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// Result of a WIQL query: only the ids of the matching work items are filled in.
    /// </summary>
    public class WiqlQueryApiResult
    {
        #region Properties

        [JsonProperty("workItems")]
        public WorkItemApiModel[] WorkItems { get; set; }

        #endregion
    }
}
