/*
 * Maps a work item state from the API model to the UI model, converting its hex color and category
 * string.
 */
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using System;

namespace LantaTix.Core.Mappers
{
    public static class WorkItemStatesMapper
    {
        public static WorkItemStateModel ToWorkItemStateModel(this WorkItemStateApiModel apiModel)
        {
            // Prefixing "FF" sets full alpha, so "00FF00" parses to 0xFF00FF00 (opaque green);
            // non-hex text throws here.
            var color = System.Drawing.Color.FromArgb(Convert.ToInt32("FF" + apiModel.Color, 16));

            return new WorkItemStateModel
            {
                Name = apiModel.Name,
                Color = color,
                Category = EnumsMapper.StringToCategory(apiModel.Category)
            };
        }
    }
}
