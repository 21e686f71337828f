using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Use this converter for showing UI elements based on collection items count.
    /// </summary>
    public class CollectionCountToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Evaluate if the is any item in the collection.
        /// </summary>
        /// <param name="value">Collection</param>
        /// <param name="targetType">Type</param>
        /// <param name="parameter">ConverterParameter</param>
        /// <param name="culture">Locale</param>
        /// <returns>True if Collection contains any item</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parameter "i" (any case) inverts the result, so an empty or non-collection value
            // shows the element instead of hiding it.
            if (parameter?.ToString().ToLower() == "i")
            {
                // Only collections of reference types match IEnumerable<object>; a list of ints or
                // a non-generic IEnumerable counts as no collection here.
                if (value is IEnumerable<object> collectionItems)
                {
                    // Count() walks the whole sequence when it is not a collection, which matters
                    // for long lazy sequences.
                    return !(collectionItems?.Count() > 0);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (value is IEnumerable<object> collectionItems)
                {
                    return collectionItems?.Count() > 0;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Not in use
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">Type</param>
        /// <param name="parameter">ConverterParameter</param>
        /// <param name="culture">Locale</param>
        /// <returns>Nothing</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
