/*
 * A Frame whose content comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnparentedItemView : Frame
    {
        public UnparentedItemView()
        {
            // Without this call, the frame shows none of its XAML content.
            InitializeComponent();
        }
    }
}
