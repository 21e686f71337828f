/*
 * A Grid laid out in compiled XAML that exposes two bindable properties, so a page can bind a work
 * item model into it and set a flag for showing the work item type.
 */
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkItemDefaultView : Grid
    {
        public WorkItemDefaultView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default is null, so WorkItem reads null until a value is bound or set.
        /// </summary>
        public static readonly BindableProperty WorkItemProperty =
            BindableProperty.Create(nameof(WorkItem), typeof(WorkItemUiModel), typeof(WorkItemDefaultView), null);

        public WorkItemUiModel WorkItem
        {
            get { return (WorkItemUiModel)GetValue(WorkItemProperty); }
            set { SetValue(WorkItemProperty, value); }
        }

        /// <summary>
        /// The default is true, so ShowWorkItemType reads true unless a caller sets it to false.
        /// </summary>
        public static readonly BindableProperty ShowWorkItemTypeProperty =
            BindableProperty.Create(nameof(ShowWorkItemType), typeof(bool), typeof(WorkItemDefaultView), true);

        public bool ShowWorkItemType
        {
            get { return (bool)GetValue(ShowWorkItemTypeProperty); }
            set { SetValue(ShowWorkItemTypeProperty, value); }
        }

    }
}
