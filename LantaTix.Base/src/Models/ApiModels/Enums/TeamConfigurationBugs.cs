/*
 * The three string values of a team's bugs setting, mirrored by the list name suffixes in
 * BannedTaskboardColumnItemsHelper.
 */
namespace LantaTix.Base.Models.ApiModels.Enums
{
    public class TeamConfigurationBugs
    {
        #region Constants

        public const string BugsWithRequirements = "asRequirements";

        public const string BugsWithTasks = "asTasks";

        public const string BugsAreNotManaged = "off";

        #endregion
    }
}
