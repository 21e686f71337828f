/*
 * Code-behind for a popup view whose XAML markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackMessagePopupView
    {
        public FeedbackMessagePopupView()
        {
            // Builds the controls declared in the view's XAML.
            InitializeComponent();
        }
    }
}
