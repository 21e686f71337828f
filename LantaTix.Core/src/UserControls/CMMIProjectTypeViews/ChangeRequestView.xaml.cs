/*
 * Code-behind for a XAML view derived from BaseProjectView; its constructor only builds the
 * compiled XAML layout.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeRequestView : BaseProjectView
    {
        public ChangeRequestView()
        {
            // Without this call the controls declared in the XAML are never created.
            InitializeComponent ();
        }
    }
}
