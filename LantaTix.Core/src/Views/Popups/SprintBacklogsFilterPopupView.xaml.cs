/*
 * Code-behind for a sprint backlog filter popup; it derives from BaseFilterPopup and adds only
 * XAML loading.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SprintBacklogsFilterPopupView : BaseFilterPopup
    {
        public SprintBacklogsFilterPopupView()
        {
            // Builds the controls declared in the XAML, which XamlCompilation compiles at build
            // time.
            InitializeComponent();
        }
    }
}
