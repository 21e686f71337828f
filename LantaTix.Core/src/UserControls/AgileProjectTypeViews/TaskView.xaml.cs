/*
 * Code-behind for a XAML-compiled view based on BaseProjectView; its constructor only loads the
 * compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.AgileProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskView : UserControls.Common.BaseProjectView
    {
        public TaskView()
        {
            // Builds the elements declared in the paired XAML file; without this call the view
            // shows nothing.
            InitializeComponent();
        }
    }
}
