/*
 * Maps a work item type from the API model to the UI model. It returns null for null input, parses
 * the color leniently and maps each available state with ToWorkItemStateModel.
 */
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LantaTix.Core.Mappers
{
    public static class WorkItemTypesMapper
    {
        public static WorkItemTypeModel ToWorkTypeModel(this WorkItemTypeApiModel apiModel)
        {
            if(apiModel == null)
                return null;

            // Black is the fallback. A color that fails to parse is reported to App Center Crashes
            // rather than thrown, unlike in the state mapper.
            var color = System.Drawing.Color.Black;
            // With the "FF" alpha prefix, a six-digit RGB string becomes eight hex digits that fit
            // an int, such as "FF0000" becoming 0xFFFF0000. Longer text overflows and fails the
            // parse.
            if (int.TryParse("FF" + apiModel.Color, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var result))
            {
                color = System.Drawing.Color.FromArgb(result);
            }
            else
            {
                Crashes.TrackError(new ArgumentOutOfRangeException($"In WorkItemTypesMapper.ToWorkTypeModel(): Expected an RGB color, got {apiModel.Color}"));
            }

            return new WorkItemTypeModel
            {
                Type = EnumsMapper.KeyToWorkItemType(apiModel.Name),
                IsDisabled = apiModel.IsDisabled,
                Color = color,
                IconUrl = apiModel.Icon.Url.OriginalString,
                SupportedStates = new ObservableCollection<WorkItemStateModel>(apiModel.AvailableStates?.Select(v => v.ToWorkItemStateModel()) ?? Enumerable.Empty<WorkItemStateModel>()),
                IconName = apiModel.Icon.Id
            };
        }
    }
}
