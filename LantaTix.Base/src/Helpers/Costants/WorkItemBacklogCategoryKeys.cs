/*
 * Reference names of work item categories, which group equivalent types across processes; the
 * Requirement category, for example, covers User Story in Agile, Product Backlog Item in Scrum and
 * Requirement in CMMI. Each value is the matching WorkItemTypeKeys name with its spaces removed, a
 * fixed prefix and a Category suffix, covering the same thirteen types.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class WorkItemBacklogCategoryKeys
    {
        public const string Bug = "Microsoft.BugCategory";
        public const string Epic = "Microsoft.EpicCategory";
        public const string Feature = "Microsoft.FeatureCategory";
        public const string Issue = "Microsoft.IssueCategory";
        public const string UserStory = "Microsoft.UserStoryCategory";
        public const string Task = "Microsoft.TaskCategory";
        public const string TestCase = "Microsoft.TestCaseCategory";
        public const string Impediment = "Microsoft.ImpedimentCategory";
        public const string ProductBacklogItem = "Microsoft.ProductBacklogItemCategory";
        public const string ChangeRequest = "Microsoft.ChangeRequestCategory";
        public const string Requirement = "Microsoft.RequirementCategory";
        public const string Review = "Microsoft.ReviewCategory";
        public const string Risk = "Microsoft.RiskCategory";
    }
}
