/*
 * Reference names of work item link types, each constant named for the role of the item at the
 * other end or for what the source does to it. Directed types come in Forward and Reverse pairs,
 * and the server keeps both ends: adding Child on one item gives the other item the matching
 * Parent relation. Related has no direction suffix because that link is symmetric.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class WorkItemRelationNameConstants
    {
        public const string Affects = "Microsoft.VSTS.Common.Affects-Forward";
        public const string AffectedBy = "Microsoft.VSTS.Common.Affects-Reverse";
        public const string ReferencedBy = "Microsoft.VSTS.TestCase.SharedParameterReferencedBy-Forward";
        public const string References = "Microsoft.VSTS.TestCase.SharedParameterReferencedBy-Reverse";
        public const string TestedBy = "Microsoft.VSTS.Common.TestedBy-Forward";
        public const string Tests = "Microsoft.VSTS.Common.TestedBy-Reverse";
        public const string TestCase = "Microsoft.VSTS.TestCase.SharedStepReferencedBy-Forward";
        public const string SharedSteps = "Microsoft.VSTS.TestCase.SharedStepReferencedBy-Reverse";
        public const string Duplicate = "System.LinkTypes.Duplicate-Forward";
        public const string DuplicateOf = "System.LinkTypes.Duplicate-Reverse";
        public const string Successor = "System.LinkTypes.Dependency-Forward";
        public const string Predecessor = "System.LinkTypes.Dependency-Reverse";
        public const string Child = "System.LinkTypes.Hierarchy-Forward";
        public const string Parent = "System.LinkTypes.Hierarchy-Reverse";
        public const string Related = "System.LinkTypes.Related";
    }
}
