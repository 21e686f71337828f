/*
 * Code-behind for a Rg.Plugins.Popup page whose layout comes from XAML.
 */
using Rg.Plugins.Popup.Pages;

namespace LantaTix.Core.Views.Popups
{
    public partial class SelectWorkItemTypePopupView : PopupPage
    {
        public SelectWorkItemTypePopupView()
        {
            // Loads the paired XAML markup and builds its controls.
            InitializeComponent();
        }
    }
}
