namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Work item types. Unspecified (the default) and None are one value, as are All, Ungrouped
    /// and AdditionalFilter (no type filter), Story and UserStory, and TestCase and Test.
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
        Test = TestCase,
        ChangeRequest,
        Impediment,
        ProductBacklogItem,
        Requirement,
        Review,
        Risk
    }
}
