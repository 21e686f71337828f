using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using LantaTix.Core.Resources;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Work item state to string converter.
    /// </summary>
    public class WorkItemStateToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Work item state.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Converted state.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the value is null or not a WorkItemState.
            var key = EnumsMapper.WorkItemStateToKey((WorkItemState)value);

            // An empty or whitespace key, for example from a state with no mapping, is shown as
            // the "All" label.
            return !string.IsNullOrWhiteSpace(key) ? key : BaseStringResources.All;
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
