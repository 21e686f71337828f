/*
 * Wraps the work item API service for the UI layer: most methods first await a token refresh, call
 * one or more API service methods, map the API models to UI models through the mapper extensions,
 * and return a ResponseData that carries the status code and, on success, the mapped data. Some
 * results need chained requests: a search yields only ids, which are then fetched in full, and
 * links are resolved by fetching the items their URIs point to. The only state held is the two
 * injected services, so calls on one instance do not depend on each other's order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Mappers;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.UiModels.FilterModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Enums;

namespace LantaTix.Core.Managers
{
    /// <summary>
    /// Each public method returns a response object rather than throwing on an API failure, so
    /// callers check Success or Code.
    /// </summary>
    internal class WorkItemsDataManager : IWorkItemsDataManager
    {
        private readonly ITokenService _tokenService;
        private readonly IWorkItemsApiService _workItemsApiService;

        public WorkItemsDataManager(IWorkItemsApiService workItemsApiService, ITokenService tokenService)
        {
            _workItemsApiService = workItemsApiService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// Two requests are made: the search returns only work item references, and the ids taken
        /// from them are fetched in full by a second call.
        /// </summary>
        public async Task<IResponseData<List<WorkItemUiModel>>> GetBatchOfWorkItems(string organizationName, string projectName, SearchOptionsModel searchOptions)
        {
            await _tokenService.RefreshToken();

            var searchOptionsApiModel = SearchOptionsMapper.ToSearchOptionsApiModel(searchOptions);

            IResponseData<SearchedWorkItemsApiModel> responseData =
                await _workItemsApiService.GetBatchOfWorkItems(organizationName, projectName, searchOptionsApiModel);

            // Building result from the search response means that a failed search is returned as
            // is, without the second request.
            var result = new ResponseData<List<WorkItemUiModel>>(responseData);

            if (responseData.Success)
            {
                // For example, a search that returns references to items 5, 9 and 12 gives
                // batchOfIds [5, 9, 12], which become the input of GetWorkItemsByIds.
                var batchOfIds = responseData.Data.WorkItems.Select(v => v.Fields.SystemId).ToList();

                // An empty search returns an empty list rather than leaving Data unset, and skips
                // the second request.
                if (batchOfIds.Count == 0)
                {
                    result.Data = new List<WorkItemUiModel>();
                    return result;
                }

                IResponseData<ItemsContainerApiModel<WorkItemApiModel>> workItemResponse = await _workItemsApiService.GetWorkItemsByIds(organizationName, batchOfIds, null);
                if (workItemResponse.Success)
                {
                    var workItems = workItemResponse.Data.Items?.Select(v => v.ToWorkItemModel()).ToList();
                    // Data is set only when at least one item maps; if the second request returns
                    // no items, Data keeps whatever the ResponseData constructor set.
                    if (workItems?.Count > 0)
                        result.Data = new List<WorkItemUiModel>(workItems);
                }
                else
                {
                    // A failed second request is reported with its own code and message.
                    result = new ResponseData<List<WorkItemUiModel>>(workItemResponse);
                }
            }

            return result;
        }

        public async Task<IResponseData<int>> GetNumberOfCompletedWorkItems(string organizationName, string projectName, string teamId)
        {
            await _tokenService.RefreshToken();

            // The WIQL text is built by concatenation, so each single quote in projectName is
            // doubled to keep the name inside the string literal; for example, Bob's becomes
            // 'Bob''s'. Items count as completed in any of the states Closed, Done or Resolved.
            var wiql = "Select [System.Id] From WorkItems WHERE [System.TeamProject] = '" + projectName?.Replace("'", "''") + "' and ([State] = 'Closed' or [State] = 'Done' or [State] = 'Resolved')";
            IResponseData<WiqlQueryApiResult> responseData = await _workItemsApiService.GetWorkItemsByQuery(organizationName, projectName, teamId, wiql);
            var result = new ResponseData<int>(responseData);
            if (responseData.Success)
            {
                // The count is the length of the returned reference array, so it depends on how
                // many ids the query service returns.
                result.Data = responseData.Data.WorkItems.Length;
            }

            return result;
        }

        public async Task<IResponseData<int>> GetNumberOfCreatedWorkItems(string organizationName, string projectName, string teamId)
        {
            await _tokenService.RefreshToken();

            // Same query as the completed count but without a state filter, so every work item in
            // the project is counted.
            var wiql = "Select [System.Id] From WorkItems WHERE [System.TeamProject] = '" + projectName?.Replace("'", "''") + "'";
            IResponseData<WiqlQueryApiResult> responseData = await _workItemsApiService.GetWorkItemsByQuery(organizationName, projectName, teamId, wiql);
            var result = new ResponseData<int>(responseData);
            if (responseData.Success)
            {
                result.Data = responseData.Data.WorkItems.Length;
            }

            return result;
        }

        public async Task<IResponseData<List<WorkItemTypeModel>>> GetSupportedWorkItemTypes(string organizationName, string projectName)
        {
            await _tokenService.RefreshToken();
            IResponseData<ItemsContainerApiModel<WorkItemTypeApiModel>>
                responseData = await _workItemsApiService.GetSupportedWorkItemTypes(organizationName, projectName);
            var result = new ResponseData<List<WorkItemTypeModel>>(responseData);
            if (responseData.Success)
            {
                // Types that map to WorkItemType.Test are dropped from the list shown to the user.
                result.Data = new List<WorkItemTypeModel>(responseData.Data.Items.Select(v => v.ToWorkTypeModel()).Where(v => v.Type != WorkItemType.Test));
            }

            return result;
        }

        public async Task<IResponseData<WorkItemApiModel>> UpdateWorkItem(WorkItemUiModel workItem, string organization, string project, IEnumerable<LinkUiModel> links = null)
        {
            await _tokenService.RefreshToken();
            var workItemApiModel = workItem.ToWorkItemApiModel();

            // The work item id and fields come from the mapped API model. Links are passed only
            // when given; a null links argument passes null rather than an empty operation list.
            return await _workItemsApiService.UpdateWorkItem(workItemApiModel.Fields, workItemApiModel.Id, organization, project,
                links?.ToOperationApiModelList());
        }

        public async Task<IResponseData<WorkItemUiModel>> AddLinks(string organizationName, int workItemId, IEnumerable<LinkUiModel> links)
        {
            // The links are enumerated once here. An empty sequence skips both the token refresh
            // and the request, and returns a fresh ResponseData with its default values.
            var linkList = links.ToList();
            if (linkList.Count != 0)
            {
                await _tokenService.RefreshToken();

                IResponseData<WorkItemApiModel> result = await _workItemsApiService.AddLink(organizationName, workItemId,
                    linkList.ToOperationApiModelList());
                // Only the status code is copied from the API result; on success the updated item
                // returned by the service is mapped back.
                var responseData = new ResponseData<WorkItemUiModel> { Code = result.Code };
                if (result.Success)
                {
                    responseData.Data = result.Data.ToWorkItemModel();
                }

                return responseData;
            }

            return new ResponseData<WorkItemUiModel>();
        }

        public async Task<IResponseData<WorkItemUiModel>> RemoveLink(string organizationName, string workItemId, int linkIndex)
        {
            await _tokenService.RefreshToken();

            // The link is identified by its index in the item's relations, not by its URI.
            IResponseData<WorkItemApiModel> result = await _workItemsApiService.RemoveLink(organizationName, workItemId, linkIndex);
            var responseData = new ResponseData<WorkItemUiModel> { Code = result.Code };
            if (result.Success)
            {
                responseData.Data = result.Data.ToWorkItemModel();
            }

            return responseData;
        }

        public async Task<IResponseData<IEnumerable<RelationTypeUiModel>>> GetLinkTypes(string organizationName)
        {
            await _tokenService.RefreshToken();

            IResponseData<RelationContainerApiModel> result = await _workItemsApiService.GetLinkTypes(organizationName);
            var responseData = new ResponseData<IEnumerable<RelationTypeUiModel>> { Code = result.Code };
            if (result.Success)
            {
                // The relation type definitions are mapped as one collection by the mapper
                // extension.
                responseData.Data = result.Data.Relations.ToRelationTypeUiModelList();
            }

            return responseData;
        }

        public async Task<IResponseData<IEnumerable<LinkUiModel>>> GetWorkItemLinks(string organizationName, int workItemId)
        {
            await _tokenService.RefreshToken();
            
            // Expanding relations is what makes the service fill Links on the returned item;
            // without it, there would be no links to resolve.
            var filterParams = new WorkItemRevisionsFilterOptions{Expand = WorkItemExpandParameterEnum.Relations};
            IResponseData<WorkItemApiModel> result = await _workItemsApiService.GetWorkItemById(workItemId, organizationName, filterParams);
            var responseData = new ResponseData<IEnumerable<LinkUiModel>> { Code = result.Code };
            if (result.Success)
            {
                var links = result.Data.Links.ToLinkUiModelList();
                // One GetWorkItemById request per link runs concurrently, and Task.WhenAll keeps
                // the output in the same order as the links. A linked item that can't be read
                // leaves LinkedWorkItem unset.
                var resultLinks = await Task.WhenAll(links.Select(async link =>
                {
                    // The linked item id is the last path segment of the link URI; for example, a
                    // URI ending in /workItems/42 gives 42. A segment that does not parse as an
                    // int skips the fetch and also leaves LinkedWorkItem unset.
                    var id = link.Uri.Split('/').LastOrDefault();
                    var resultLink = new LinkUiModel()
                    {
                        RelationType = link.RelationType,
                    };
                    if (id != null && int.TryParse(id, out var wiId))
                    {
                        var linkedWorkItem = await _workItemsApiService.GetWorkItemById(wiId, organizationName, null);
                        // Data is read with a null check, so an unsuccessful request leaves
                        // LinkedWorkItem null instead of throwing.
                        resultLink.LinkedWorkItem = linkedWorkItem.Data?.ToWorkItemModel();
                    }
                    return resultLink;
                }));
                responseData.Data = resultLinks;
            }

            return responseData;
        }

        public async Task<IResponseData<IEnumerable<WorkItemUiModel>>> GetWorkItemsWithLinks(IEnumerable<string> workItemsIds, string organizationName)
        {
            await _tokenService.RefreshToken();

            var filterParams = new WorkItemRevisionsFilterOptions { Expand = WorkItemExpandParameterEnum.Relations };
            // The ids are sent as strings, and relations are expanded so each returned item
            // carries its links.
            IResponseData<ItemsContainerApiModel<WorkItemApiModel>> result = await _workItemsApiService.GetWorkItemsByIds(organizationName,  workItemsIds.ToList(), filterParams);
            var responseData = new ResponseData<IEnumerable<WorkItemUiModel>> { Code = result.Code };
            if (result.Success)
            {
                responseData.Data = result.Data.Items.Select(workItemApiModel => workItemApiModel.ToWorkItemModel()).ToList();

                // Links from all items are flattened into one list, and items without links and
                // links whose relation type is None are skipped. The list holds the same
                // LinkUiModel objects as the items in Data, so assigning LinkedWorkItem below
                // updates the returned items.
                var links = responseData.Data?.Select(workItem => workItem.Links)
                    .Where(group => group != null)
                    .SelectMany(linksGroup => linksGroup)
                    .Where(link => link.RelationType.RelationType != WorkItemRelationTypeEnum.None)
                    .ToList();
                // All linked items are fetched in a single batch request instead of one request
                // per link.
                var linkedWorkItemsResult = await GetLinkedWorkItems(links, organizationName);

                // The linked items result code replaces the code of the batch request. With no
                // links, GetLinkedWorkItems returns InvalidInputObject, so the batch code is kept.
                if (links.Count != 0)
                    responseData.Code = linkedWorkItemsResult.Code;
                if (linkedWorkItemsResult.Success && links.Count != 0)
                {
                    foreach (var link in links)
                    {
                        var linkedWorkItemId = link.Uri.Split('/').LastOrDefault();
                        // Each link is matched by comparing the linked item's Id as a string with
                        // the last URI segment. A link whose target is not in the batch result
                        // gets null.
                        link.LinkedWorkItem = linkedWorkItemsResult.Data.ToList().FirstOrDefault(workItem => workItem.Id.ToString() == linkedWorkItemId);
                    }
                }
            }

            return responseData;
        }

        public async Task<IResponseData<IEnumerable<WorkItemUiModel>>> GetLinkedWorkItems(IEnumerable<LinkUiModel> links, string organizationName)
        {
            // Null or empty input returns InvalidInputObject at once, with no request made.
            if (!(links?.ToList().Count > 0))
                return new ResponseData<IEnumerable<WorkItemUiModel>> {Code = ResponseCode.InvalidInputObject };

            // The ids are the raw last URI segments and are neither parsed nor deduplicated before
            // the request.
            var ids = links.Select(
                link => link.Uri.Split('/').LastOrDefault());
            IResponseData<ItemsContainerApiModel<WorkItemApiModel>> result = await _workItemsApiService.GetWorkItemsByIds(organizationName, ids.ToList(), null);
            var responseData = new ResponseData<IEnumerable<WorkItemUiModel>> { Code = result.Code };
            // Unlike most methods here, this one does not refresh the token itself; when called
            // from GetWorkItemsWithLinks, the refresh has already happened at the start of that
            // method.
            if (result.Success)
            {
                // Data is a deferred projection, so the mapping runs each time a caller enumerates
                // it.
                responseData.Data = result.Data.Items.Select(workItemApiModel => workItemApiModel.ToWorkItemModel());
            }

            return responseData;
        }

        public async Task<IResponseData<WorkItemUiModel>> CreateWorkItem(WorkItemUiModel newWorkItem, string organizationName, string projectName)
        {
            await _tokenService.RefreshToken();

            // A null TypeModel passes the key null on to the API service.
            IResponseData<WorkItemApiModel> result = await _workItemsApiService.CreateWorkItem(
                newWorkItem.ToWorkItemApiModel().Fields, organizationName, projectName, newWorkItem.TypeModel?.Type.WorkItemTypeToKey());

            var responseData = new ResponseData<WorkItemUiModel>
            {
                Code = result.Code
            };
            if (result.Success)
            {
                responseData.Data = result.Data.ToWorkItemModel();
            }
            else
            {
                // The message is copied only on failure, so the caller can show the reason the
                // item was not created.
                responseData.Message = result.Message;
            }
            return responseData;
        }

        public async Task<IResponseData<string>> GetIconSource(string iconName, string hexColor)
        {
            // The call is passed straight to the API service, with no token refresh and no
            // mapping.
            return await _workItemsApiService.GetIconSource(iconName, hexColor);
        }
    }
}
