using LantaTix.Core.Resources;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomMasterDetailNavigationPage : NavigationPage
    {
        public CustomMasterDetailNavigationPage(Page page) : base(page)
        {
            // Applies the XAML: bar colours, merged styles and view model autowiring.
            InitializeComponent();
        }
    }
}
