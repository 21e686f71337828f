/*
 * Code-behind for a StackLayout whose child views are declared in its XAML.
 */
using Xamarin.Forms;

namespace LantaTix.Core.Views.ContentViews
{
    public partial class BacklogsFilterView : StackLayout
    {
        public BacklogsFilterView()
        {
            // Builds the XAML-declared children; they don't exist before this call.
            InitializeComponent();
        }
    }
}
