/*
 * Code-behind for a popup derived from BaseFilterPopup, whose layout comes from XAML compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LantaTix.Core.UserControls.Common;

namespace LantaTix.Core.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BacklogsFilterPopupView : BaseFilterPopup
    {
        public BacklogsFilterPopupView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
