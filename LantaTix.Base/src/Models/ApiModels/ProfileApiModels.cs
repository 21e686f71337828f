using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels
{
    /// <summary>
    /// An organization (account) the signed-in member belongs to.
    /// </summary>
    public class OrganizationApiModel
    {
        #region Properties

        [JsonProperty("accountId")]
        public string OrganizationId { get; set; }

        [JsonProperty("accountName")]
        public string OrganizationName { get; set; }

        #endregion
    }

    /// <summary>
    /// The signed-in member's profile.
    /// </summary>
    public class ProfileApiModel
    {
        #region Properties

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        #endregion
    }

    /// <summary>
    /// A profile picture as Base64 text.
    /// </summary>
    public class ProfileAvatarApiModel
    {
        [JsonProperty("value")]
        public string Base64StringValue { get; set; }
    }

    /// <summary>
    /// An identity, as the work item fields and comments carry it.
    /// </summary>
    public class UserApiModel
    {
        #region Properties

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("descriptor")]
        public string Descriptor { get; set; }

        [JsonProperty("uniqueName")]
        public string UniqueName { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        #endregion
    }

    /// <summary>
    /// Feedback sent by the user; Rating 0 means no rating.
    /// </summary>
    public class FeedbackApiModel
    {
        #region Properties

        public string Email { get; set; }

        public string Message { get; set; }

        public int Rating { get; set; }

        public string Username { get; set; }

        #endregion
    }
}
