/*
 * Code-behind for a XAML view compiled at build time; its constructor only builds the declared
 * layout.
 */
using LantaTix.Core.Extensions;
using Prism.Navigation;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.ScrumProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BugView
    {
        public BugView()
        {
            InitializeComponent();
        }
    }
}
