// Stand-in for the sign-in module: registers the services that finish sign-in and keep the tokens.
using Auth.Core.Services;
using LantaTix.Base.Contracts.Services;
using Prism.Ioc;
using Prism.Modularity;

namespace Auth.Core
{
    public class AuthModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAzureAuthService, AzureAuthService>();
            containerRegistry.RegisterSingleton<ITokenService, TokenService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
