/*
 * Code-behind for a XAML-defined view based on BaseProjectView, with no logic beyond loading its
 * markup.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.AgileProjectTypeViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeatureView : BaseProjectView
    {
		public FeatureView ()
		{
			// Builds the controls declared in the XAML, which is compiled at build time.
			InitializeComponent ();
		}
	}
}
