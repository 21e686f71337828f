/*
 * Code-behind for a compiled XAML view built on BaseProjectView; its constructor only loads the
 * markup.
 */
using LantaTix.Core.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.ScrumProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestCaseView : Common.BaseProjectView
    {
        public TestCaseView()
        {
            // Builds the elements declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
