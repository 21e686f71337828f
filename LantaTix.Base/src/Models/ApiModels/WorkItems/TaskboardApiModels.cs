using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// The taskboard columns of a team; an empty list means the team has none of its own.
    /// </summary>
    public class TaskboardColumnsContainerApiModel
    {
        #region Properties

        [JsonProperty("columns")]
        public IEnumerable<BoardColumnApiModel> Columns { get; set; }

        #endregion
    }

    /// <summary>
    /// The taskboard column a work item sits in.
    /// </summary>
    public class TaskboardWorkItemInfoApiModel
    {
        #region Properties

        [JsonProperty("workItemId")]
        public int Id { get; set; }

        [JsonProperty("columnId")]
        public string ColumnId { get; set; }

        [JsonProperty("column")]
        public string ColumnName { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        #endregion
    }
}
