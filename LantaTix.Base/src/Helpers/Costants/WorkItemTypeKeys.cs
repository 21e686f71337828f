/*
 * Display names of the built-in work item types, spaces included; WorkItemBacklogCategoryKeys
 * holds the category for each of these thirteen types, built from these names without their
 * spaces.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class WorkItemTypeKeys
    {
        public const string Bug = "Bug";
        public const string Epic = "Epic";
        public const string Feature = "Feature";
        public const string Issue = "Issue";
        public const string UserStory = "User Story";
        public const string Task = "Task";
        public const string TestCase = "Test Case";
        public const string Impediment = "Impediment";
        public const string ProductBacklogItem = "Product Backlog Item";
        public const string ChangeRequest = "Change Request";
        public const string Requirement = "Requirement";
        public const string Review = "Review";
        public const string Risk = "Risk";
    }
}
