// Stand-in for Rg.Plugins.Popup: a popup is a page navigated like any other, closed when a page
// that is not a popup opens.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown over the current one; here it is pushed and popped as an ordinary page, and
    /// the navigation service closes it before it opens a page that is not a popup.
    /// </summary>
    public class PopupPage : ContentPage
    {
    }
}
