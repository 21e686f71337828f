// Stand-in for the sign-in module: the addresses of the sign-in host.
namespace Auth.Core.Constants
{
    public static class AuthenticationParameters
    {
        public const string ClientId = "6f1c2a4e-5b3d-4e8f-9a7c-0d2b1e3f4a5c";

        /// <summary>
        /// The app's own callback; the browser is sent here with the code once sign-in completes.
        /// </summary>
        public const string RedirectUri = "https://lantatix.app/oauth2/callback";

        public const string Scope = "vso.work_write vso.profile vso.project vso.wiki";

        public const string TokenUrl = "https://app.vssps.visualstudio.com/oauth2/token";

        public static readonly string AuthUrl = "https://app.vssps.visualstudio.com/oauth2/authorize?client_id=" + ClientId +
            "&response_type=code&redirect_uri=" + System.Uri.EscapeDataString(RedirectUri) + "&state=lantatix&scope=" + System.Uri.EscapeDataString(Scope);
    }
}
