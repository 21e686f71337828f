using System;
using System.Collections.ObjectModel;
using System.Globalization;
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Determines if an element is latest in the collection.
    /// </summary>
    public class IsLastElementInListToBoolConverter : IValueConverter
    {

        /// <summary>
        /// Checks if the menu item is latest.
        /// </summary>
        /// <param name="value">Menu item.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Collection view.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>True if the menu item is the last one.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            var collection = parameter as CollectionView;
            var item = value as MenuItemModel;

            if (collection?.ItemsSource != null && item != null) {
                // Only an ObservableCollection of MenuItemModel is checked; any other ItemsSource
                // type returns false.
                if (collection.ItemsSource is ObservableCollection<MenuItemModel> list && list.Count > 0)
                {
                    // IndexOf finds the first match, so a duplicated last item is reported as last
                    // only if it appears nowhere earlier.
                    return list.IndexOf(item) == list.Count - 1;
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
