/*
 * Code-behind that pairs build-time compiled XAML markup with a view derived from BaseProjectView,
 * adding no behavior.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.AgileProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueView : BaseProjectView
    {
        public IssueView()
        {
            // Builds the elements declared in the paired XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
