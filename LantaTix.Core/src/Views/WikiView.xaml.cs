/*
 * Code-behind for a Xamarin.Forms page whose layout is built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WikiView : ContentPage
    {
        public WikiView()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
