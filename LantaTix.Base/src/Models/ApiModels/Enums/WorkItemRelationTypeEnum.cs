namespace LantaTix.Base.Models.ApiModels.Enums
{
    /// <summary>
    /// Link types, one per name in WorkItemRelationNameConstants. HierarchyForward and
    /// HierarchyReverse are other names for Child and Parent.
    /// </summary>
    public enum WorkItemRelationTypeEnum
    {
        None,
        Affects,
        AffectedBy,
        ReferencedBy,
        References,
        TestedBy,
        Tests,
        TestCase,
        SharedSteps,
        Duplicate,
        DuplicateOf,
        Successor,
        Predecessor,
        Child,
        HierarchyForward = Child,
        Parent,
        HierarchyReverse = Parent,
        Related
    }
}
