/*
 * Code-behind for a popup page from Rg.Plugins.Popup, whose layout comes from XAML compiled at
 * build time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoPopupView : PopupPage
    {
        public UserInfoPopupView()
        {
            // Builds the controls declared in the XAML, so it must run before any of them are
            // used.
            InitializeComponent();
        }
    }
}
