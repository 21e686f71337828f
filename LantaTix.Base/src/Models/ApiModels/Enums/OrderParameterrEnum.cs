namespace LantaTix.Base.Models.ApiModels.Enums
{
    /// <summary>
    /// Comment order; None leaves the service default.
    /// </summary>
    public enum OrderParameterrEnum
    {
        None,
        Asc,
        Desc
    }
}
