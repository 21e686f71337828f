using System;
using System.Collections.ObjectModel;
using System.Globalization;
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Determines if an element is one before last in the collection.
    /// </summary>
    public class IsLastNElementsInListToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Checks if the menu item is one before last.
        /// </summary>
        /// <param name="value">Menu item.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Collection view.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>True if the menu item is one before last.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            var collection = parameter as CollectionView;
            var item = value as MenuItemModel;

            if (collection?.ItemsSource != null && item != null)
            {
                // Only an ObservableCollection of MenuItemModel is checked; any other ItemsSource
                // type returns false.
                if (collection.ItemsSource is ObservableCollection<MenuItemModel> list && list.Count > 0)
                {
                    // Count - 2 marks the second-to-last item; with one item that is -1, which
                    // IndexOf also returns for a missing item, so a value not in a one-item list
                    // yields true.
                    return list.IndexOf(item) == list.Count - 2;
                }
            }

            return false;
        }

        /// <summary>
        /// Not in use.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Collection view.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
