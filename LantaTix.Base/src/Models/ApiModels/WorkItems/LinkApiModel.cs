using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// One relation of a work item; the last segment of Uri is the linked item's id.
    /// </summary>
    public class LinkApiModel
    {
        #region Properties

        [JsonProperty("rel")]
        public string Type { get; set; }

        [JsonProperty("url")]
        public string Uri { get; set; }

        [JsonProperty("attributes")]
        public Attributes Attributes { get; set; }

        #endregion
    }

    /// <summary>
    /// Attributes of a relation: the link type's display name and the comment given with it.
    /// </summary>
    public class Attributes
    {
        #region Properties

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        #endregion
    }

    /// <summary>
    /// The value of a JSON Patch operation that adds a relation.
    /// </summary>
    public class WorkItemLinkApiModel
    {
        #region Properties

        [JsonProperty("rel")]
        public string RelationType { get; set; }

        [JsonProperty("url")]
        public string WorkItemUrl { get; set; }

        [JsonProperty("attributes")]
        public Attributes Attributes { get; set; }

        #endregion
    }
}
