using System.Collections.Generic;
using LantaTix.Base.Models.ApiModels.WorkItems;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels
{
    /// <summary>
    /// A board, or any reference made of an id and a name.
    /// </summary>
    public class BoardApiModel
    {
        #region Properties

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        #endregion
    }

    /// <summary>
    /// A board or taskboard column and the states mapped to it.
    /// </summary>
    public class BoardColumnApiModel
    {
        #region Properties

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("mappings")]
        public List<BoardColumnMappingApiModel> Mappings { get; set; }

        #endregion
    }

    public class BoardColumnMappingApiModel
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    /// <summary>
    /// The backlog levels of a team.
    /// </summary>
    public class BacklogLevelConfigurationsListApiModel
    {
        [JsonProperty("value")]
        public IEnumerable<BacklogLevelConfigurationApiModel> Value { get; set; }
    }

    public class BacklogLevelConfigurationApiModel
    {
        #region Properties

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("isHidden")]
        public bool IsHidden { get; set; }

        #endregion
    }

    /// <summary>
    /// The work items of one backlog level; only each target's id is read.
    /// </summary>
    public class BacklogWorkItemsApiModel
    {
        [JsonProperty("workItems")]
        public List<WorkItemRelationApiModel> WorkItems { get; set; }
    }
}
