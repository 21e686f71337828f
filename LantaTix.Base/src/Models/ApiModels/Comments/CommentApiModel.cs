/*
 * Holds one work item comment as Json.NET deserializes it, with each property bound to the JSON
 * name in its attribute.
 */
using System;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.Comments
{
    #region using

    #endregion

    public class CommentApiModel
    {
        #region Properties

        [JsonProperty("workItemId")]
        public int WorkItemId { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("version")]
        public int Version { get; set; }

        /// <summary>
        /// Text and CreatedDate keep these defaults, empty and DateTime.MinValue, when the JSON
        /// leaves them out. CreatedBy and ModifiedBy stay null.
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; } = string.Empty;

        [JsonProperty("createdBy")]
        public UserApiModel CreatedBy { get; set; }

        [JsonProperty("createdDate")]
        public DateTime CreatedDate { get; set; } = DateTime.MinValue;

        [JsonProperty("modifiedBy")]
        public UserApiModel ModifiedBy { get; set; }

        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }

        #endregion
    }
}
