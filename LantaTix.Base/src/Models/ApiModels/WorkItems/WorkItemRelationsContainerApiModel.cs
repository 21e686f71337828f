using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// Work items of an iteration as source-target pairs; a root item has no source.
    /// </summary>
    public class WorkItemRelationsContainerApiModel
    {
        #region Properties

        [JsonProperty("workItemRelations")]
        public IEnumerable<WorkItemRelationApiModel> Items { get; set; }

        #endregion
    }

    /// <summary>
    /// One source-target pair; only the ids of both ends are read.
    /// </summary>
    public class WorkItemRelationApiModel
    {
        #region Properties

        [JsonProperty("target")]
        public BoardApiModel Target { get; set; }

        [JsonProperty("source")]
        public BoardApiModel Source { get; set; }

        #endregion
    }
}
