/*
 * Xamarin.Forms page whose content is built from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BacklogsPage : ContentPage
    {
        public BacklogsPage()
        {
            // Creates the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
