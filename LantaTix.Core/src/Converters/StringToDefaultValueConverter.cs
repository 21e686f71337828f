using System;
using System.Globalization;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Converts empty string into default one.
    /// </summary>
    public class StringToDefaultValueConverter : IValueConverter
    {
        /// <summary>
        /// Changes the text if it is empty string to a new default one.
        /// </summary>
        /// <param name="value">String.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Not empty string.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value as string;
            string defaultStringValue = parameter as string;

            // Whitespace-only text counts as empty and is replaced.
            if (!string.IsNullOrWhiteSpace(stringValue))
            {
                return stringValue;
            }
            else
            {
                // Without a string parameter this returns null.
                return defaultStringValue;
            }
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
