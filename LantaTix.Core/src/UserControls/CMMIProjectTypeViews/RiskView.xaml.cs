/*
 * Compiled-XAML view that inherits the shared base project view and adds no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RiskView : Common.BaseProjectView
    {
        public RiskView()
        {
            // Builds the child elements declared in the paired XAML markup; named elements stay
            // null until this runs.
            InitializeComponent();
        }
    }
}
