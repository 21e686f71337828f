using System.Linq;
using Prism.Navigation;

namespace LantaTix.Base.Extensions
{
    public static class NavigationParametersExtension
    {
        /// <summary>
        /// "key=value" pairs joined by ", " for logging; null parameters give an empty string.
        /// </summary>
        public static string ToStringSafe(this INavigationParameters parameters)
        {
            return parameters == null ? string.Empty : string.Join(", ", parameters.Select(pair => $"{pair.Key}={pair.Value}"));
        }
    }
}
