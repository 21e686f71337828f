/*
 * Code-behind for a XAML view compiled at build time that adds nothing beyond loading its markup
 * onto BaseProjectView.
 */
using System.Runtime.CompilerServices;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.CMMIProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BugView : UserControls.Common.BaseProjectView
    {
        public BugView()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
