/*
 * Code-behind for a Xamarin.Forms view derived from BaseProjectView, built from its paired XAML.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
namespace LantaTix.Core.UserControls.AgileProjectTypeViews
{
    public partial class UserStoryView : BaseProjectView
    {
        public UserStoryView()
        {
            // Loads the XAML layout; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
