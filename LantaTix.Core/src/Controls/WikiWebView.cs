using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    /// <summary>
    /// Web view showing a wiki page; a distinct type so the platform can render it on its own.
    /// </summary>
    public class WikiWebView : WebView
    {
    }
}
