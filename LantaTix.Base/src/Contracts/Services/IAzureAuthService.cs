using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Finishes sign-in: exchanges the code in the redirect path for tokens.
    /// </summary>
    public interface IAzureAuthService
    {
        /// <summary>
        /// Null when sign-in did not complete.
        /// </summary>
        Task<AuthTokenApiModel> Authenticate(string path);
    }
}
