/*
 * Code-behind for a XAML view that derives from BaseProjectView and only loads its compiled
 * markup.
 */
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.ScrumProjectTypeViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductBacklogView : BaseProjectView
	{
		public ProductBacklogView()
		{
			// Builds the controls declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
