using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Base.Extensions
{
    public static class WorkItemsExtension
    {
        /// <summary>
        /// Fetches each item's type icon in the background and sets IconSource when it arrives;
        /// items without a type are skipped.
        /// </summary>
        public static void LoadWorkItemIcons(this IEnumerable<WorkItemUiModel> workItems, IWorkItemsDataManager workItemsDataManager)
        {
            var typedWorkItems = workItems.Where(workItem => workItem?.TypeModel != null).ToList();

            Task.Run(() => Task.WhenAll(typedWorkItems.Select(async workItem =>
            {
                var iconSource = await workItemsDataManager.GetIconSource(workItem.TypeModel.IconName, workItem.TypeModel.Color.GetHexString());
                workItem.IconSource = iconSource.Data;
            })));
        }
    }
}
