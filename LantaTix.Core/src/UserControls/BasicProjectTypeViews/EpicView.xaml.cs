/*
 * Defines a BaseProjectView subclass whose constructor only loads its XAML-defined layout.
 */
using LantaTix.Core.UserControls.Common;

namespace LantaTix.Core.UserControls.BasicProjectTypeViews
{
    public partial class EpicView : BaseProjectView
    {
        public EpicView()
        {
            InitializeComponent();
        }
    }
}
