/*
 * Code-behind for a filter popup that derives from BaseFilterPopup and only loads its XAML layout.
 */
using LantaTix.Core.UserControls.Common;

using LantaTix.Core.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkItemsFilterPopup : BaseFilterPopup
    {
        public WorkItemsFilterPopup()
        {
            // Builds the controls declared in the paired XAML file, so they exist before anything
            // uses them.
            InitializeComponent();
        }
    }
}
