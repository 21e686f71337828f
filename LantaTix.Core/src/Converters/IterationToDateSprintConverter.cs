using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Resources;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Converts an iteration into its sprint dates text.
    /// </summary>
    public class IterationToDateSprintConverter : IValueConverter
    {
        /// <summary>
        /// Formats the start and finish dates of the iteration.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The String.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IterationUiModel iteration)
            {
                DateTime? startDate = iteration.StartDate;
                DateTime? finishDate = iteration.FinishDate;
                // Dates show as day.month with no year, for example 03.06 - 17.06; a missing side
                // is shown as --.--.
                if (startDate.HasValue && finishDate.HasValue)
                {
                    // The format is fixed, so day and month order does not follow the user's
                    // culture.
                    return string.Format("{0:dd.MM} - {1:dd.MM}", startDate, finishDate);
                }

                if (!startDate.HasValue && finishDate.HasValue)
                {
                    return $"--.-- - {finishDate:dd.MM}";
                }

                if (startDate.HasValue && !finishDate.HasValue)
                {
                    return $"{startDate:dd.MM} - --.--";
                }
            }

            // Reached both for a non-iteration value and for an iteration with neither date set.
            return BaseStringResources.IterationNoIterationDates;
        }

        /// <summary>
        /// Not in use.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
