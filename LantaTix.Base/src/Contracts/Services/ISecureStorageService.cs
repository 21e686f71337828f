using System.Threading.Tasks;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Key-value store for secrets such as the tokens.
    /// </summary>
    public interface ISecureStorageService
    {
        Task<string> Get(string key);

        Task Add(string key, string value);

        bool Remove(string key);
    }
}
