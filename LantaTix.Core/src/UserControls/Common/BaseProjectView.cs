/*
 * Base content view exposing a bindable WorkItem, so derived views can take a work item model
 * through Xamarin.Forms binding.
 */
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls.Common
{
    public class BaseProjectView : ContentView
    {
        public WorkItemUiModel WorkItem
        {
            get => (WorkItemUiModel)GetValue(WorkItemProperty);
            set => SetValue(WorkItemProperty, value);
        }

        public BaseProjectView()
        {
        }

        /// <summary>
        /// Defaults to null and binds one-way, so values flow only from source to view.
        /// </summary>
        public static readonly BindableProperty WorkItemProperty =
            BindableProperty.Create("WorkItem", typeof(WorkItemUiModel), typeof(BaseProjectView), null, BindingMode.OneWay);
    }
}
