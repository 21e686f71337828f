/*
 * Code-behind for a Xamarin.Forms page that only loads its layout from the paired XAML.
 */
using LantaTix.Core.Effects;
using LantaTix.Core.Extensions;
using LantaTix.Core.Resources;
using LantaTix.Core.UserControls;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace LantaTix.Core.Views
{
    public partial class WorkItemsView : ContentPage
    {
        public WorkItemsView()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
