using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// A work item type of a project; Color is six hex digits without "#".
    /// </summary>
    public class WorkItemTypeApiModel
    {
        #region Properties

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("isDisabled")]
        public bool IsDisabled { get; set; }

        [JsonProperty("color")]
        public string Color { get; set; }

        [JsonProperty("icon")]
        public Icon Icon { get; set; }

        [JsonProperty("states")]
        public List<WorkItemStateApiModel> AvailableStates { get; set; }

        #endregion
    }

    /// <summary>
    /// A state of a work item type with its color and category name.
    /// </summary>
    public class WorkItemStateApiModel
    {
        #region Properties

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("color")]
        public string Color { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        #endregion
    }
}
