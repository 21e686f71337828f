namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// State categories. New, Active and Closed are other names for Proposed, InProgress and
    /// Completed.
    /// </summary>
    public enum WorkItemCategory
    {
        None,
        Proposed,
        New = Proposed,
        InProgress,
        Active = InProgress,
        Resolved,
        Completed,
        Closed = Completed,
        Removed
    }
}
