namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Backlog levels; Unknown (the default) and None are one value.
    /// </summary>
    public enum BacklogCategory
    {
        Unknown,
        None = Unknown,
        Epics,
        Features,
        Issues,
        BacklogItems,
        UserStories,
        Requirements
    }
}
