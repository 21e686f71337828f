/*
 * Xamarin.Forms page whose constructor just builds its layout from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    public partial class SelectOrganizationView : ContentPage
    {
        public SelectOrganizationView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
