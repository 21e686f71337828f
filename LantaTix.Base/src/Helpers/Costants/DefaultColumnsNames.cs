/*
 * Board column and state names shared by the built-in processes; multi-word names keep their
 * space, e.g. "In Progress", so they never equal WorkItemCategoryKeys.InProgress, which has none.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class DefaultColumnsNames
    {
        public const string ToDo = "To Do";
        public const string InProgress = "In Progress";
        public const string Done = "Done";
        public const string Proposed = "Proposed";
        public const string Active = "Active";
        public const string Resolved = "Resolved";
        public const string Closed = "Closed";
        public const string New = "New";
        public const string Doing = "Doing";
        public const string Approved = "Approved";
        public const string Committed = "Committed";
    }
}
