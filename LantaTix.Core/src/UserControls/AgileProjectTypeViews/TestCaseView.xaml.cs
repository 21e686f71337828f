/*
 * Code-behind for a project view whose layout is defined in XAML.
 */
using LantaTix.Core.UserControls.Common;

namespace LantaTix.Core.UserControls.AgileProjectTypeViews
{
	public partial class TestCaseView : BaseProjectView
	{
		public TestCaseView()
		{
			// Builds the XAML-declared content; named elements are unavailable before this.
			InitializeComponent();
		}
	}
}
