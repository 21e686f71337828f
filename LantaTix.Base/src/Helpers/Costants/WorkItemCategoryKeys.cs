/*
 * State category names that group process-specific states; InProgress has no space, unlike the
 * state and column names with the same meaning.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class WorkItemCategoryKeys
    {
        public const string Proposed = "Proposed";
        public const string InProgress = "InProgress";
        public const string Resolved = "Resolved";
        public const string Completed = "Completed";
        public const string Removed = "Removed";
        public const string None = "None";
    }
}
