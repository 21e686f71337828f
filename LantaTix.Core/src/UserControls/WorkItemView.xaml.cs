/*
 * Defines a Frame-based control whose layout comes from its paired XAML markup.
 */
using LantaTix.Core.Converters;
using LantaTix.Core.Extensions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace LantaTix.Core.UserControls
{
    public partial class WorkItemView : Frame
    {
        public WorkItemView()
        {
            // Loads the XAML layout; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
