/*
 * Turns a WorkItemType into its display name from BaseStringResources. The All string is returned
 * for null, for any value that is not a WorkItemType, and for any enum value without its own case.
 * Only one-way conversion is supported.
 */
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Resources;
using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    public class WorkItemTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, WorkItemType.Risk yields BaseStringResources.Risk, while a string value
            // fails the type pattern and yields All.
            return value is WorkItemType workItemType
                ? workItemType switch
                {
                    WorkItemType.Bug => BaseStringResources.Bug,
                    WorkItemType.Epic => BaseStringResources.Epic,
                    WorkItemType.Feature => BaseStringResources.Feature,
                    WorkItemType.Issue => BaseStringResources.Issue,
                    WorkItemType.UserStory => BaseStringResources.UserStory,
                    WorkItemType.Task => BaseStringResources.Task,
                    WorkItemType.TestCase => BaseStringResources.TestCase,
                    WorkItemType.ChangeRequest => BaseStringResources.ChangeRequest,
                    WorkItemType.Impediment => BaseStringResources.Impediment,
                    WorkItemType.ProductBacklogItem => BaseStringResources.ProductBacklogItem,
                    WorkItemType.Requirement => BaseStringResources.Requirement,
                    WorkItemType.Review => BaseStringResources.Review,
                    WorkItemType.Risk => BaseStringResources.Risk,
                    _ => BaseStringResources.All,
                }
                : BaseStringResources.All;
        }

        /// <summary>
        /// Converting back is not supported, so any binding that writes back through this converter
        /// throws here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
