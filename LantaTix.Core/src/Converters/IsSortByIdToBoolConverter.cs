using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels.Enums;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// True when the work items are sorted by Id.
    /// </summary>
    public class IsSortByIdToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Sort by option.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>True if the option is Id.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is SortByOptions sortByOption && sortByOption == SortByOptions.Id;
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
