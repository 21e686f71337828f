/*
 * Code-behind for a view that extends BaseProjectView, with its XAML markup compiled at build
 * time.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeatureView : BaseProjectView
    {
        public FeatureView()
        {
            // Builds the elements declared in the paired XAML; they stay unset until this runs.
            InitializeComponent();
        }
    }
}
