namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Work item types. Unspecified (the default) and None are one value, as are All, Ungrouped
    /// and AdditionalFilter (no type filter), and Story and UserStory.
    /// </summary>
    public enum WorkItemType
    {
        Unspecified,
        None = Unspecified,
        All,
        Ungrouped = All,
        AdditionalFilter = All,
        Unknown,
        Account,
        Bug,
        Epic,
        Feature,
        Issue,
        Story,
        UserStory = Story,
        Task,
        TestCase,
        ChangeRequest,
        Impediment,
        ProductBacklogItem,
        Requirement,
        Review,
        Risk,
        Test
    }
}
