using System;
using System.Globalization;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Use this converter for showing UI elements only when a text is given.
    /// </summary>
    public class IsStringNullOrEmptyConverter : IValueConverter
    {
        /// <summary>
        /// Evaluate if the text has any characters.
        /// </summary>
        /// <param name="value">String.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter "i" (any case) inverts the result.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>True if the string is not null or empty.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var hasText = !string.IsNullOrEmpty(value as string);

            return parameter?.ToString().ToLower() == "i" ? !hasText : hasText;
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
            throw new NotImplementedException();
        }
    }
}
