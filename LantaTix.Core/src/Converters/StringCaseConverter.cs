using System;
using System.Globalization;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Wraps the text in upper or lower case.
    /// </summary>
    public class StringCaseConverter : IValueConverter
    {
        /// <summary>
        /// Wraps the text in lowercase or uppercase, depending on the parameter specified.
        /// </summary>
        /// <param name="value">The string.</param>
        /// <param name="targetType">Type of target.</param>
        /// <param name="parameter">The ConverterParameter.</param>
        /// <param name="culture">The Cultural info.</param>
        /// <returns>The String.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value as string;
            string paramStringValue = parameter as string;

            // Whitespace-only text is returned as empty, not cased.
            if (string.IsNullOrWhiteSpace(stringValue))
            {
                return string.Empty;
            }

            // With no parameter the default is upper case.
            if (string.IsNullOrWhiteSpace(paramStringValue))
            {
                // ToUpper and ToLower use the current thread culture, not the culture argument.
                return stringValue.ToUpper();
            }

            // Only the first letter matters, in any case: "l" or "Lower" gives lower case; every
            // other letter gives upper case.
            char firstChar = paramStringValue.ToUpper()[0];

            switch (firstChar)
            {
                case 'L':
                    return stringValue.ToLower();
                default:
                    return stringValue.ToUpper();
            }
        }

        /// <summary>
        /// Not in use.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Type of target.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
