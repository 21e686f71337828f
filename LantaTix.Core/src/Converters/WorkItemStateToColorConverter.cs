using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Work item state to color converter.
    /// </summary>
    public class WorkItemStateToColorConverter : IValueConverter
    {
        /// <summary>
        /// Converts work item state to color.
        /// </summary>
        /// <param name="value">Work Item State.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Color.</returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Non-state values return null, which leaves the bound colour at its default instead
            // of a colour.
            if (!(value is WorkItemStateModel workItemState))
            {
                return null;
            }

            // Colour follows the state category, not the state name, so custom states share their
            // category's colour.
            switch (workItemState.Category)
            {
                case WorkItemCategory.New:
                    return Color.FromHex("#B2B2B2");
                case WorkItemCategory.Active:
                    return Color.FromHex("#2A7BCF");
                case WorkItemCategory.Resolved:
                    return Color.FromHex("#ff7b00");
                case WorkItemCategory.Closed:
                    return Color.FromHex("#43992B");
                case WorkItemCategory.Removed:
                    return Color.FromHex("#cc293d");
                default:
                    // Categories without a case are drawn transparent, so a new category stays
                    // invisible until it gets a colour here.
                    return Color.Transparent;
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
