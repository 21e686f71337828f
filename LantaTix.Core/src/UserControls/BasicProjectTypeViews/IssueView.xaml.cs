/*
 * Code-behind for a view derived from BaseProjectView whose layout is defined in compiled XAML.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.BasicProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueView : BaseProjectView
    {
        public IssueView()
        {
            // Builds the view's elements from its XAML markup.
            InitializeComponent();
        }
    }
}
