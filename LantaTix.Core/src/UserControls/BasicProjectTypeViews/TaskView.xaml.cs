/*
 * Partial view whose layout comes entirely from its XAML markup, loaded when constructed.
 */
using LantaTix.Core.Resources;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.BasicProjectTypeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskView
    {
        public TaskView()
        {
            // Builds the controls declared in the markup before anything else uses them.
            InitializeComponent();
        }
    }
}
