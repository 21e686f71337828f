/*
 * Builds a Xamarin.Forms resource dictionary from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LantaTix.Core.Resources { 
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Styles : ResourceDictionary {
		public Styles() {
			// Entries exist only after this call.
			InitializeComponent();
		}
	}
}
