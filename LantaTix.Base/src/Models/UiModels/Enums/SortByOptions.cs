namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Sort choices for the work item list; Type and Status are other names for WorkItemType and
    /// State.
    /// </summary>
    public enum SortByOptions
    {
        Unknown,
        Id,
        Title,
        WorkItemType,
        Type = WorkItemType,
        State,
        Status = State,
        AssignedTo,
        Descending,
        ChangedDate,
        CreatedDate,
        Priority,
        Completed,
        WillCompleted
    }
}
