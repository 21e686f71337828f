using System;
using System.Collections.Generic;
using System.Globalization;
using LantaTix.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Returns bool value based on whether item is the first one in the collection or not.
    /// </summary>
    public class IsItemFirstInCollectionToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Object.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Boolean based on whether item is the first one in the collection or not.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable<object> collection = null;

            // The parameter names the container holding the list; any other parameter type leaves
            // the collection null and the result false.
            if (parameter is BoardCarouselView boardCarouselView)
            {
                // An ItemsSource whose elements are value types does not cast to
                // IEnumerable<object> and also yields false.
                collection = boardCarouselView.ItemsSource as IEnumerable<object>;
            }
            else if (parameter is StackLayout stackLayout)
            {
                collection = BindableLayout.GetItemsSource(stackLayout) as IEnumerable<object>;
            }

            // IndexOf uses the item's equality, so with duplicates only the first occurrence
            // counts as first. Null collection compares as null, not 0, so it yields false.
            return collection?.IndexOf(value) == 0;
        }

        /// <summary>
        /// Not in use.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
