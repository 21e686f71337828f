namespace LantaTix.Base.Models.ApiModels.Enums
{
    /// <summary>
    /// Avatar sizes the profile service offers.
    /// </summary>
    public enum ImageSize
    {
        Small,
        Medium,
        Large
    }
}
