/*
 * Popup page whose layout is defined in compiled XAML; the code-behind adds no behavior.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddLinkPopupView : PopupPage
    {
        public AddLinkPopupView()
        {
            // Builds the XAML-declared content; named elements are unavailable before this call.
            InitializeComponent();
        }
    }
}
