/*
 * Partial class whose constructor builds its content from the paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
	public partial class EpicView
	{
		public EpicView ()
		{
			// Without this call, elements declared in the XAML are never created.
			InitializeComponent ();
		}
	}
}
