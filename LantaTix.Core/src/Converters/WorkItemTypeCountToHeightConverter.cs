using System;
using System.Collections.ObjectModel;
using System.Globalization;
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Work item types count to height converter.
    /// </summary>
    public class WorkItemTypeCountToHeightConverter : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Work Item types.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Items height.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ObservableCollection<WorkItemTypeModel> workItemTypeModels)
            {
                // Up to five rows grow at 48 each plus 4: three types give 148. From six on the
                // height is capped at 284, which is the five-row height 244 plus 40, and the list
                // scrolls.
                if (workItemTypeModels.Count > 5)
                {
                    return 284;
                }
                else
                {
                    return (workItemTypeModels.Count * 48) + 4;
                }
            }

            // A non-matching value returns a Thickness, not a number, to a height binding.
            return new Thickness(0);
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
