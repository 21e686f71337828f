using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Indents wiki rows by their nesting level in the same way backlog rows are indented.
    /// </summary>
    public class WikiLevelValueToThicknessConverter : IValueConverter
    {

        /// <summary>
        /// Convert wiki item level into Thickness.
        /// </summary>
        /// <param name="value">Wiki item model.</param>
        /// <param name="targetType">Type of target.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Level thickness model object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is WikiItemUiModel wikiItem)
			{
                // Levels 0 to 3 indent by 15 per level plus one (level 2 gives 45); deeper levels
                // stay capped at 60.
                if(wikiItem.LevelCounter <= 3)
				{
                    return new Thickness(15 * (wikiItem.LevelCounter + 1) , 5, 20, 5);
				}
                else
				{
                    return new Thickness(60, 5, 20, 5);
				}
			}

            // Any value that is not a wiki item, including null, gets no margin.
            return new Thickness(0);
		}

        /// <summary>
        /// Not in use.
        /// </summary>
        /// <param name="value">Thickness value.</param>
        /// <param name="targetType">Target conversion type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
