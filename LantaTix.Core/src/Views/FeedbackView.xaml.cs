/*
 * Xamarin.Forms page whose constructor only loads its XAML-declared layout, with no code-behind
 * logic.
 */
using LantaTix.Core.UserControls;
using LantaTix.Core.Controls;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Prism.Navigation;

namespace LantaTix.Core.Views
{
    public partial class FeedbackView : ContentPage
    {
        public FeedbackView()
        {
            // Builds the paired XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }   
}
