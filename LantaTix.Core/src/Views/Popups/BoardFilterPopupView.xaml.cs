/*
 * Code-behind for a popup derived from BaseFilterPopup; the constructor only loads its build-time
 * compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LantaTix.Core.UserControls.Common;

namespace LantaTix.Core.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoardFilterPopupView : BaseFilterPopup
    {
        public BoardFilterPopupView()
        {
            // Creates the controls declared in XAML, so any later setup must follow this call.
            InitializeComponent();
        }
    }
}
