namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// The web view's cookies.
    /// </summary>
    public interface ICookieService
    {
        void ClearAllCookies();
    }
}
