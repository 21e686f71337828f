using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Resources;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Sort By Id options to string converter.
    /// </summary>
    public class SortByIdOptionToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Sort by id option.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Converted Title.</returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            switch (value)
            {
                // Any value that is not SortById, including null, also gives an empty label.
                case SortById sortById:
                    // Unknown enum values map to an empty label rather than throwing.
                    return sortById switch
                    {
                        SortById.Descending => BaseStringResources.Descending,
                        SortById.Ascending => BaseStringResources.Ascending,
                        _ => string.Empty,
                    };

                default:
                    return string.Empty;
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
            throw new NotImplementedException();
        }
    }
}
