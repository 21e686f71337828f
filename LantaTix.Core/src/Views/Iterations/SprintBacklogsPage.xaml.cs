/*
 * A Xamarin.Forms content page with no logic beyond loading its XAML layout.
 */
namespace LantaTix.Core.Views.Iterations {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class SprintBacklogsPage : global::Xamarin.Forms.ContentPage {
        
        public SprintBacklogsPage() {
            this.InitializeComponent();
        }
    }
}
