using System.Threading.Tasks;

namespace LantaTix.Base.Contracts.Managers
{
    /// <summary>
    /// Signs the user in and out.
    /// </summary>
    public interface IAuthManager
    {
        Task<bool> Login(string path);

        Task<bool> LogOut();
    }
}
