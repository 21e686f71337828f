/*
 * Code-behind for a XAML view derived from BaseProjectView, compiled at build time.
 */
using LantaTix.Core.Helpers;
using LantaTix.Core.UserControls.Common;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueView : BaseProjectView
    {
        public IssueView()
        {
            // Builds the controls declared in the paired XAML; without this call the view shows
            // nothing.
            InitializeComponent();
        }
    }
}
