namespace LantaTix.Base.Helpers.Costants
{
    /// <summary>
    /// State names across the standard processes. Comparison is exact, so "To Do" and "In Progress"
    /// keep their spaces.
    /// </summary>
    public class WorkItemStateKeys
    {
        public const string Active = "Active";
        public const string Approved = "Approved";
        public const string Closed = "Closed";
        public const string Committed = "Committed";
        public const string Doing = "Doing";
        public const string Done = "Done";
        public const string New = "New";
        public const string Proposed = "Proposed";
        public const string Removed = "Removed";
        public const string Resolved = "Resolved";
        public const string ToDo = "To Do";
        public const string Open = "Open";
        public const string Ready = "Ready";
        public const string Design = "Design";
        public const string InProgress = "In Progress";
    }
}
