/*
 * Code-behind for a project view whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LantaTix.Core.UserControls.Common;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TestCaseView : BaseProjectView
    {
        public TestCaseView ()
		{
			// Builds the markup's elements; they are only usable after this call.
			InitializeComponent ();
		}
    }
}
