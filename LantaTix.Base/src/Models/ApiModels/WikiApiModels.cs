/*
 * Maps wiki answers through Newtonsoft attributes. WikiV2ApiModel keeps only a wiki id.
 * WikiPageApiModel holds one page, and its nested pages recurse through SubPages to form a tree as
 * deep as the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels
{
    /// <summary>
    /// A wiki of a project.
    /// </summary>
    public class WikiV2ApiModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// A wiki page with its sub-pages; a parent page carries them in SubPages.
    /// </summary>
    public class WikiPageApiModel
    {
        #region Properties

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("order")]
        public int Order { get; set; }

        [JsonProperty("isParentPage")]
        public bool IsParentPage { get; set; }

        [JsonProperty("gitItemPath")]
        public string GitItemPath { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("remoteUrl")]
        public string RemoteUrl { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("isNotConformant")]
        public bool IsNotConformant { get; set; }

        /// <summary>
        /// Null when the key is absent, so walking the tree must check for null as well as for an
        /// empty list. IsParentPage is a separate flag that this list does not set.
        /// </summary>
        [JsonProperty("subPages")]
        public List<WikiPageApiModel> SubPages { get; set; }

        #endregion
    }
}
