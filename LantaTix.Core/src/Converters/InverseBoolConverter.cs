using System;
using System.Globalization;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Inverts a bool value.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Bool value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>The opposite value; a non-bool value counts as false.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool boolValue && boolValue);
        }

        /// <summary>
        /// Inverts back.
        /// </summary>
        /// <param name="value">Bool value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>The opposite value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
