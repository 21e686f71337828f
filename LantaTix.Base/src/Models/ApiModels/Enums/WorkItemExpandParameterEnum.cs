namespace LantaTix.Base.Models.ApiModels.Enums
{
    /// <summary>
    /// Values of the work item "$expand" parameter; Relations and Links are one value.
    /// </summary>
    public enum WorkItemExpandParameterEnum
    {
        None,
        Fields,
        Links,
        Relations = Links,
        All
    }
}
