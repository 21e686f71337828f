/*
 * Xamarin.Forms page whose only behavior is loading its XAML-defined layout.
 */
using Xamarin.Forms;

namespace LantaTix.Core.Views
{
    public partial class OverviewView : ContentPage
    {
        public OverviewView()
        {
            InitializeComponent();
        }
    }
}
