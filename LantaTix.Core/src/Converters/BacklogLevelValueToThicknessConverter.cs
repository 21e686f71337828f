using System;
using System.Globalization;
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Converter for setting margin based on a backlog level depth.
    /// </summary>
    public class BacklogLevelValueToThicknessConverter : IValueConverter
    {

        /// <summary>
        /// Convert backlog item level into Thickness.
        /// </summary>
        /// <param name="value">Backlog item model.</param>
        /// <param name="targetType">Type of target.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Level thickness model object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only backlog items and relations get an indent; any other value, including null,
            // falls through to a zero margin.
            if(value is BacklogItemUiModel backlogItem)
			{
                // Levels 0 to 3 indent by 15 per level plus one: level 0 gives 15, level 3 gives
                // 60. Deeper levels stay at 60 so nested rows keep their width.
                if(backlogItem.LevelCounter <= 3)
				{
                    return new Thickness(15 * (backlogItem.LevelCounter + 1) , 5, 20, 5);
				}
                else
				{
                    return new Thickness(60, 5, 20, 5);
				}
			}
            else if (value is WorkItemRelationUiModel relation)
            {
                // Relations have no cap and no right margin, so level 5 gives a left margin of 90.
                return new Thickness(15 * (relation.LevelCounter + 1), 5, 0, 5);
            }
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
