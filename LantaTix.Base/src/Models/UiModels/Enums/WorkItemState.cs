namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Work item states. Unspecified (the default), All and None are one value: no state chosen.
    /// NewScrum and ProposedCmmi are the New and Proposed states of those processes.
    /// </summary>
    public enum WorkItemState
    {
        Unspecified,
        All = Unspecified,
        None = Unspecified,
        Active,
        Approved,
        Closed,
        Committed,
        Doing,
        Done,
        New,
        NewScrum = New,
        Proposed,
        ProposedCmmi = Proposed,
        Removed,
        Resolved,
        ToDo,
        Design,
        Ready,
        Open,
        InProgress
    }
}
