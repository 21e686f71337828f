/*
 * Converts a backlog item into a bool for bindings: true only when its parent work item has a
 * Child link; any other value gives false.
 */
using System;
using System.Globalization;
using System.Linq;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;

namespace LantaTix.Core.Converters;

public class BacklogItemChildrenToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is BacklogItemUiModel item)
        {
            // A null Links makes the lifted comparison false, so Any never runs on null.
            return item.ParentWorkItem.Links?.Count > 0 && item.ParentWorkItem.Links.Any(link => link.RelationType.RelationType == WorkItemRelationTypeEnum.Child);
        }

        return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
