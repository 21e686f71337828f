using System;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels
{
    /// <summary>
    /// A project of an organization.
    /// </summary>
    public class ProjectApiModel
    {
        #region Properties

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("defaultTeamImageUrl")]
        public Uri DefaultTeamImageUrl { get; set; }

        #endregion
    }

    /// <summary>
    /// One project property.
    /// </summary>
    public class NameValueApiModel
    {
        #region Properties

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        #endregion
    }

    /// <summary>
    /// A process template; Name is Agile, Scrum, CMMI or Basic.
    /// </summary>
    public class ProjectProcessTypeApiModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// A member of a project's scope.
    /// </summary>
    public class TeamMemberApiModel
    {
        #region Properties

        [JsonProperty("originId")]
        public string OriginId { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("mailAddress")]
        public string MailAddress { get; set; }

        [JsonProperty("descriptor")]
        public string Descriptor { get; set; }

        #endregion
    }

    /// <summary>
    /// Team settings; BugsBehavior holds one of the TeamConfigurationBugs values.
    /// </summary>
    public class TeamSettingsApiModel
    {
        [JsonProperty("bugsBehavior")]
        public string BugsBehavior { get; set; }
    }
}
