/*
 * Code-behind for a view derived from BaseProjectView; its constructor only loads the XAML markup.
 */
using LantaTix.Core.UserControls.Common;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
    public partial class RequirementView : BaseProjectView
    {
        public RequirementView()
        {
            InitializeComponent();
        }
    }
}
