/*
 * Display names of backlog levels; "Backlog items" has a space and a lower-case i, so exact
 * comparisons must keep both.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class BacklogLevelConfigurationName
    {
        public const string Epics = "Epics";
        public const string Stories = "Stories";
        public const string Issues = "Issues";
        public const string Features = "Features";
        public const string BacklogItems = "Backlog items";
        public const string Requirements = "Requirements";
    }
}
