/*
 * Passes drop and selection events from the page's markup to the commands of the bound
 * TaskboardPageViewModel. A drop is first applied to the BoardCarousel that contains the list. The
 * command runs only if MoveItemToColumn returns true. If the binding context is another type, both
 * handlers do nothing.
 */
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Controls;
using LantaTix.Core.Extensions;
using LantaTix.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskboardPage : ContentPage
    {
        public TaskboardPage()
        {
            InitializeComponent();
        }

        private void ItemDropped(object sender, DraggableListViewEventArgs e)
        {
            // Each parent row has its own carousel of columns; only a move it accepts is sent on.
            var carouselView = ((Element)sender).GetFirstParentOfType<BoardCarouselView>();
            if (e.DroppedItem is WorkItemUiModel item && carouselView != null && carouselView.MoveItemToColumn(item, e.FromColumn, e.ToColumn))
            {
                (BindingContext as TaskboardPageViewModel)?.ChangeWorkItemColumnCommand.Execute(item);
            }
        }

        /// <summary>
        /// Only work items are forwarded; any other selected value is ignored.
        /// </summary>
        private void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is WorkItemUiModel item)
            {
                (BindingContext as TaskboardPageViewModel)?.SelectWorkItemCommand.Execute(item);
            }
        }
    }
}
