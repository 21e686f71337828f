namespace LantaTix.Base.Services
{
    /// <summary>
    /// HTTP methods the services use.
    /// </summary>
    public enum HttpMethodEnum
    {
        Get,
        Post,
        Patch,
        Delete
    }
}
