using LantaTix.Core.Extensions;
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    /// <summary>
    /// View which support drag & drop
    /// </summary>
    public class DraggableListView : ListView
    {
        /// <summary>
        /// The parent carousel is looked up on first use and cached; if none is found, the lookup
        /// is repeated on the next call.
        /// </summary>
        private CarouselView _carouselView;
        /// <summary>
        /// Handle it for on item dropped
        /// </summary>
        public event EventHandler<DraggableListViewEventArgs> ItemDropped;

        /// <summary>
        /// Handle it for on item selected
        /// </summary>
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public DraggableListView()
        {
            // A tap on a row selects it, also when that row is already the selected one.
            ItemTapped += (sender, e) => RaiseItemSelected(e.Item, e.ItemIndex);
        }

        /// <summary>
        /// Scroll to next in parent carousel list
        /// </summary>
        public void ScrollForward()
        {
            if (_carouselView == null)
            {
                _carouselView = this.GetFirstParentOfType<CarouselView>();
            }
            // The position is only advanced while it is below the last index, so with three
            // columns it stops at position 2.
            if (_carouselView != null && _carouselView.Position < _carouselView.ItemsSource.Cast<object>().Count() - 1)
            {
                // The prefix increment writes the new position to the carousel before ScrollTo is
                // called with it.
                _carouselView.ScrollTo(++_carouselView.Position);
            }
        }

        /// <summary>
        /// Scroll to previous in parent carousel list
        /// </summary>
        public void ScrollBackward()
        {
            if (_carouselView == null)
            {
                _carouselView = this.GetFirstParentOfType<CarouselView>();
            }
            // Scrolling back stops at the first column, position 0.
            if (_carouselView != null && _carouselView.Position > 0)
            {
                _carouselView.ScrollTo(--_carouselView.Position);
            }
        }

        /// <summary>
        /// Rise ItemDropped event.
        /// </summary>
        /// <param name="item">Dropped item</param>
        /// <param name="fromColumn">From column</param>
        /// <param name="toColumn">To column</param>
        public void RaiseItemDropped(object item, IList fromColumn, IList toColumn)
        {
            var args = new DraggableListViewEventArgs()
            {
                DroppedItem = item,
                FromColumn = fromColumn,
                ToColumn = toColumn
            };
            // This throws if no handler is subscribed to ItemDropped.
            ItemDropped(this, args);
        }

        /// <summary>
        /// Rise ItemSelected event
        /// </summary>
        /// <param name="item">Selected item</param>
        /// <param name="selectedItemIndex">Item Index</param>
        public void RaiseItemSelected(object item, int selectedItemIndex)
        {
            var args = new SelectedItemChangedEventArgs(item, selectedItemIndex);
            // This raises the new ItemSelected event declared here, which hides
            // ListView.ItemSelected; it throws if no handler is subscribed.
            ItemSelected(this, args);
        }
    }
}
