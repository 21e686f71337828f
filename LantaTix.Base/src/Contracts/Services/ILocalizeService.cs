using System.Globalization;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// The culture translations are read in.
    /// </summary>
    public interface ILocalizeService
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
