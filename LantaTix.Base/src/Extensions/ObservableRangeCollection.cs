using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace LantaTix.Base.Extensions
{
    /// <summary>
    /// An ObservableCollection that adds or removes many items with a single notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Appends the items; Add mode reports them as one Add, Reset mode as a Reset.
        /// </summary>
        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            CheckReentrancy();

            var startIndex = Count;
            var items = collection.ToList();
            if (items.Count == 0)
                return;

            foreach (var item in items)
                Items.Add(item);

            RaiseChanged(notificationMode == NotifyCollectionChangedAction.Reset
                ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)
                : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startIndex));
        }

        /// <summary>
        /// Removes the items; Reset mode reports one Reset, any other mode one Remove per item.
        /// </summary>
        public void RemoveRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Reset)
        {
            var items = collection.ToList();
            if (notificationMode != NotifyCollectionChangedAction.Reset)
            {
                foreach (var item in items)
                    Remove(item);
                return;
            }

            CheckReentrancy();

            var removed = false;
            foreach (var item in items)
                removed |= Items.Remove(item);

            if (removed)
                RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void RaiseChanged(NotifyCollectionChangedEventArgs args)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(args);
        }
    }
}
