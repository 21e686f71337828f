// Stand-in for Rg.Plugins.Popup: a popup is a page navigated like any other.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown over the current one; here it is pushed and popped as an ordinary page.
    /// </summary>
    public class PopupPage : ContentPage
    {
    }
}
