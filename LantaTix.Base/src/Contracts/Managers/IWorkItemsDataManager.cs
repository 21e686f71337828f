/*
 * Declares the work item operations the UI calls, all asynchronous and each wrapped in
 * IResponseData: searches by SearchOptionsModel, team counts, supported types, create and update,
 * links, and type icons. Links travel as LinkUiModel values. They can be attached on update or
 * through AddLinks, read back with GetWorkItemLinks, and turned into the linked items with
 * GetLinkedWorkItems.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.FilterModels;

namespace LantaTix.Base.Contracts.Managers
{
    /// <summary>
    /// Work items as UI models: search, counts, types, create, update, links and icons.
    /// </summary>
    public interface IWorkItemsDataManager
    {
        Task<IResponseData<List<WorkItemUiModel>>> GetBatchOfWorkItems(string organizationName, string projectName, SearchOptionsModel searchOptions);

        Task<IResponseData<int>> GetNumberOfCompletedWorkItems(string organizationName, string projectName, string teamId);

        Task<IResponseData<int>> GetNumberOfCreatedWorkItems(string organizationName, string projectName, string teamId);

        Task<IResponseData<List<WorkItemTypeModel>>> GetSupportedWorkItemTypes(string organizationName, string projectName);

        /// <summary>
        /// Unlike CreateWorkItem and the link calls, this returns the raw WorkItemApiModel rather
        /// than a WorkItemUiModel.
        /// </summary>
        Task<IResponseData<WorkItemApiModel>> UpdateWorkItem(WorkItemUiModel workItem, string organization, string project, IEnumerable<LinkUiModel> links = null);

        Task<IResponseData<WorkItemUiModel>> AddLinks(string organizationName, int workItemId, IEnumerable<LinkUiModel> links);

        /// <summary>
        /// Takes the work item id as a string and picks the link by its index, whereas AddLinks
        /// takes an int id.
        /// </summary>
        Task<IResponseData<WorkItemUiModel>> RemoveLink(string organizationName, string workItemId, int linkIndex);

        Task<IResponseData<IEnumerable<RelationTypeUiModel>>> GetLinkTypes(string organizationName);

        Task<IResponseData<IEnumerable<LinkUiModel>>> GetWorkItemLinks(string organizationName, int workItemId);

        Task<IResponseData<IEnumerable<WorkItemUiModel>>> GetWorkItemsWithLinks(IEnumerable<string> workItemsIds, string organizationName);

        Task<IResponseData<IEnumerable<WorkItemUiModel>>> GetLinkedWorkItems(IEnumerable<LinkUiModel> links, string organizationName);

        Task<IResponseData<WorkItemUiModel>> CreateWorkItem(WorkItemUiModel newWorkItem, string organizationName, string projectName);

        /// <summary>
        /// WorkItemsExtension.LoadWorkItemIcons calls this once for each typed work item, passing
        /// the type's icon name and hex color, and stores Data as IconSource.
        /// </summary>
        Task<IResponseData<string>> GetIconSource(string iconName, string hexColor);
    }
}
