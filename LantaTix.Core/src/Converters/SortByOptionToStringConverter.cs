using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Resources;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Sort By options to string converter.
    /// </summary>
    public class SortByOptionToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Sort by option.</param>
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
                // Any value that is not SortByOptions, including null, also gives an empty label.
                case SortByOptions sortByOption:
                    // Unknown enum values map to an empty label, so adding an option needs a new
                    // case here to be visible.
                    return sortByOption switch
                    {
                        SortByOptions.Id => BaseStringResources.Id,
                        SortByOptions.Title => BaseStringResources.Title,
                        SortByOptions.Type=> BaseStringResources.Type,
                        SortByOptions.Status => BaseStringResources.Status,
                        SortByOptions.AssignedTo => BaseStringResources.AssignedTo,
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
