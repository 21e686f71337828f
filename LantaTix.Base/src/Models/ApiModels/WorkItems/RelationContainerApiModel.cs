using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// The link types the service knows.
    /// </summary>
    public class RelationContainerApiModel
    {
        #region Properties

        [JsonProperty("value")]
        public List<RelationTypeApiModel> Relations { get; set; }

        #endregion
    }

    /// <summary>
    /// A link type: display name and reference name.
    /// </summary>
    public class RelationTypeApiModel
    {
        #region Properties

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("referenceName")]
        public string Type { get; set; }

        #endregion
    }
}
