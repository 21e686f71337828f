/*
 * Code-behind for a compiled XAML view that subclasses BaseProjectView and only loads its markup.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.ScrumProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EpicView : BaseProjectView
    {
        public EpicView()
        {
            // Builds the controls declared in the XAML; without this call the view would have no
            // content.
            InitializeComponent();
        }
    }
}
