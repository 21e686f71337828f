/*
 * One page of comments with its total and page counts and the data for fetching more. Comments
 * stays null if the JSON leaves it out, while both paging strings default to empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.Comments
{
    public class CommentsContainerApiModel
    {
        #region Properties

        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("comments")]
        public IList<CommentApiModel> Comments { get; set; }

        [JsonProperty("nextPage")]
        public string NextPageUrl { get; set; } = string.Empty;

        [JsonProperty("continuationToken")]
        public string ContinuationToken { get; set; } = string.Empty;

        #endregion
    }
}
