/*
 * Popup page from Rg.Plugins.Popup whose constructor only loads its XAML-defined layout.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace LantaTix.Core.Views.Popups
{
    public partial class SearchWorkItemPopupView : PopupPage
    {
        public SearchWorkItemPopupView()
        {
            InitializeComponent();
        }
    }
}
