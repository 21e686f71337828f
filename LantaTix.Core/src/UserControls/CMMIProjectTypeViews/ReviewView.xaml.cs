/*
 * A BaseProjectView subclass whose constructor only builds its layout from compiled XAML markup.
 */
using LantaTix.Core.Extensions;
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReviewView : BaseProjectView
	{
		public ReviewView()
		{
			// Creates the controls declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
