/*
 * Code-behind for a XAML-compiled view whose only logic is building its declared layout.
 */
using System.Reactive.Linq;
using LantaTix.Core.UserControls.Common;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.AgileProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EpicView
    {
        public EpicView()
        {
            // Creates the XAML-declared controls, so named elements are usable only after this
            // call.
            this.InitializeComponent();
        }
    }
}
