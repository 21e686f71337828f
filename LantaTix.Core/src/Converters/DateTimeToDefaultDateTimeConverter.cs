using System;
using System.Globalization;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Gets the DateTime from a string or if not provided the current time is used.
    /// </summary>
    public class DateTimeToDefaultDateTimeConverter : IValueConverter
    {
        /// <summary>
        /// Converter method for the binded string to a datetime.
        /// It gets the DateTime from a string or if not provided the current time is used.
        /// </summary>
        /// <param name="value">The string or null.</param>
        /// <param name="targetType">The target.</param>
        /// <param name="parameter">The ConverterParameter.</param>
        /// <param name="culture">The Locale.</param>
        /// <returns>Currenttime or datetime string.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dateString = value as string;
            // Null, empty or whitespace input shows the current local time. Non-empty text is
            // parsed with the current thread culture rather than the culture argument, and text
            // that does not parse throws FormatException.
            return string.IsNullOrWhiteSpace(dateString) ? DateTime.Now : DateTime.Parse(dateString);
        }

        /// <summary>
        /// Not in use.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type.</param>
        /// <param name="parameter">The ConverterParameter.</param>
        /// <param name="culture">The Locale.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
