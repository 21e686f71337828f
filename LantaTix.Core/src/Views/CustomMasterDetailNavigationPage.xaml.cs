using LantaTix.Core.Resources;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomMasterDetailNavigationPage : NavigationPage
    {
        /// <summary>
        /// Used by the container; navigation then pushes the root page.
        /// </summary>
        public CustomMasterDetailNavigationPage()
        {
            InitializeComponent();
        }

        public CustomMasterDetailNavigationPage(Page page) : base(page)
        {
            // Applies the XAML: bar colours, merged styles and view model autowiring.
            InitializeComponent();
        }
    }
}
