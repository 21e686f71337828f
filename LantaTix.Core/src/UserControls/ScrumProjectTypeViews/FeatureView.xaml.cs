/*
 * A project view deriving from BaseProjectView whose constructor just builds its compiled XAML
 * layout.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.ScrumProjectTypeViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeatureView : BaseProjectView
    {
		public FeatureView ()
		{
			// Builds the XAML-declared elements; named elements stay unset until this runs.
			InitializeComponent ();
		}
	}
}
