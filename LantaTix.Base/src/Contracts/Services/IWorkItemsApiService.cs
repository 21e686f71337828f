/*
 * Declares the raw work item requests, each wrapped in IResponseData and working with API models.
 * Writes take a WorkItemFieldsApiModel for field values. Link changes travel as lists of
 * OperationApiModel, either alongside an update or through AddLink.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Work items: search, read, create, update, delete, links and type icons.
    /// </summary>
    public interface IWorkItemsApiService
    {
        /// <summary>
        /// The type of the new item is passed as a separate string beside its fields.
        /// </summary>
        Task<IResponseData<WorkItemApiModel>> CreateWorkItem(WorkItemFieldsApiModel newWorkItem, string organizationName, string projectName, string type);

        Task<IResponseData<DeletedWorkItemInfoApiModel>> DeleteWorkItem(int workItemId, string organizationName, string projectName);

        Task<IResponseData<SearchedWorkItemsApiModel>> GetBatchOfWorkItems(string organizationName, string projectName, SearchOptionsApiModel searchOptions);

        /// <summary>
        /// Ids are strings here, while GetWorkItemById takes an int, and both accept optional
        /// revision filter options.
        /// </summary>
        Task<IResponseData<ItemsContainerApiModel<WorkItemApiModel>>> GetWorkItemsByIds(string organizationName, List<string> ids, WorkItemRevisionsFilterOptions parameters = null);

        Task<IResponseData<WorkItemApiModel>> GetWorkItemById(int workItemId, string organizationName, WorkItemRevisionsFilterOptions parameters = null);

        /// <summary>
        /// Runs the given query text scoped to organization, project and team and returns a
        /// WiqlQueryApiResult.
        /// </summary>
        Task<IResponseData<WiqlQueryApiResult>> GetWorkItemsByQuery(string organizationName, string projectName, string teamId, string query);

        Task<IResponseData<WorkItemApiModel>> UpdateWorkItem(WorkItemFieldsApiModel newWorkItem, int workItemId, string organizationName, string projectName, IEnumerable<OperationApiModel> linksOperations = null);

        Task<IResponseData<ItemsContainerApiModel<WorkItemTypeApiModel>>> GetSupportedWorkItemTypes(string organizationName, string projectName);

        Task<IResponseData<WorkItemApiModel>> AddLink(string organizationName, int workItemId, IEnumerable<OperationApiModel> linkOperations);

        /// <summary>
        /// Removes a link by its index and takes the work item id as a string, unlike AddLink.
        /// </summary>
        Task<IResponseData<WorkItemApiModel>> RemoveLink(string organizationName, string workItemId, int linkIndex);

        Task<IResponseData<RelationContainerApiModel>> GetLinkTypes(string organizationName);

        /// <summary>
        /// hexColor is the type's color as a hex string, as produced by GetHexString in
        /// WorkItemsExtension.
        /// </summary>
        Task<IResponseData<string>> GetIconSource(string iconName, string hexColor);
    }
}
