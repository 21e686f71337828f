/*
 * Code-behind for a BaseProjectView subclass whose layout is declared in XAML.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LantaTix.Core.UserControls.AgileProjectTypeViews
{
    public partial class BugView : BaseProjectView
    {
        public BugView()
        {
            // Loads and builds the controls declared in the matching XAML markup.
            InitializeComponent();
        }
    }
}
