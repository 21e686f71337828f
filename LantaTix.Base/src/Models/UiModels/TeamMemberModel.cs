using System;

namespace LantaTix.Base.Models.UiModels
{
    /// <summary>
    /// Represents a team member
    /// </summary>
    public class TeamMemberModel : IEquatable<TeamMemberModel>
    {
        /// <summary>
        /// The member's Id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The member's display name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The member's Email.
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// The member's image url
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Descriptor is the primary way to reference the user. This field will be populated
        /// for users in query responses but not user create or update requests. Use the
        /// SubjectDescriptor property when setting group/user properties.
        /// </summary>
        public string Descriptor { get; set; }

        /// <summary>
        /// Members are equal when both Id and DisplayName match as ordinal, case-sensitive strings.
        /// A member with a null Id or DisplayName equals only itself.
        /// </summary>
        public bool Equals(TeamMemberModel other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (Id == null || DisplayName == null)
                return false;

            if (Id.Equals(other?.Id))
            {
                return DisplayName.Equals(other?.DisplayName);
            }

            return false;

        }

        /// <summary>
        /// Null and empty values both hash to 0. XOR makes the hash symmetric, so Id "a" with name
        /// "b" hashes like Id "b" with name "a", while Equals still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            int hashId = string.IsNullOrEmpty(Id) ? 0 : Id.GetHashCode();
            int hashName = string.IsNullOrEmpty(DisplayName) ? 0 : DisplayName.GetHashCode();

            return hashId ^ hashName;
        }
    }
}
