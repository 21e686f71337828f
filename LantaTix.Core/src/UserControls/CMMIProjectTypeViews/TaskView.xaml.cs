/*
 * Code-behind for a XAML project view whose constructor only loads its markup, compiled at build
 * time.
 */
using LantaTix.Core.Extensions;
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskView : BaseProjectView
    {
        public TaskView()
        {
            // Builds the controls declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
