/*
 * Code-behind for a popup page whose layout comes from its XAML.
 */
using Rg.Plugins.Popup.Pages;

namespace LantaTix.Core.Views.Popups
{
    public partial class AddTagPopupView : PopupPage
    {
        public AddTagPopupView()
        {
            // Builds the XAML layout; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
