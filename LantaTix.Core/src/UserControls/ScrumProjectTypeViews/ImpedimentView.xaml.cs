/*
 * Code-behind for a XAML-defined view based on BaseProjectView, with its markup compiled at build
 * time.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.ScrumProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImpedimentView : BaseProjectView
    {
        public ImpedimentView()
        {
            // Loads the paired XAML, so named elements declared there exist only after this call.
            InitializeComponent();
        }
    }
}
