/*
 * Code-behind that keeps the page's view model and hands list events to it: a dropped work item is
 * moved between carousel columns, then the column-change command runs; a selected work item runs
 * the selection command.
 */
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.ViewModels;
using Xamarin.Forms;

namespace LantaTix.Core.Views
{
    public partial class BoardsView : ContentPage
    {
        private BoardsViewModel _vm;

        public BoardsView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of another type leaves the earlier view model in place, and until
            // one arrives the handlers do nothing.
            if (BindingContext is BoardsViewModel vm)
            {
                _vm = vm;
            }
        }

        private void ItemDropped(object sender, Extensions.DraggableListViewEventArgs e)
        {
            if (!(e.DroppedItem is WorkItemUiModel item))
            {
                return;
            }

            // The command runs only when MoveItemToColumn returns true.
            if (carouselView.MoveItemToColumn(item, e.FromColumn, e.ToColumn))
            {
                _vm?.ChangeWorkItemColumnCommand?.Execute(item);
            }
        }

        private void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is WorkItemUiModel item)
            {
                _vm?.SelectWorkItemCommand?.Execute(item);
            }
        }
    }
}
