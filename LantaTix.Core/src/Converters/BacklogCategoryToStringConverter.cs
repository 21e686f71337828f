using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Backlog category to string converter.
    /// </summary>
    public class BacklogCategoryToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Backlog category.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Localized category name; empty for any other value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is BacklogCategory backlogCategory ? backlogCategory.BacklogCategoryToString() : string.Empty;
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
