/*
 * Wraps the Azure DevOps work item REST endpoints. Each method builds its URL from the
 * organization and an optional project through ConfigureBaseUrl and adds an api-version query
 * parameter. It then sends the request through the inherited GetAsync, PostAsync, PatchAsync or
 * DeleteAsync helpers, which apply the connectivity and token pre-check of ApiServiceBase. Create
 * and update turn a fields model into patch operations through WorkItemsMapper, and link changes
 * are sent as patch operations on the item's relations. Results go through ToResponseData, except
 * in GetIconSource, which builds its ResponseData by hand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;
using LantaTix.Base.Helpers.Costants;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Core.Extensions;
using LantaTix.Core.Mappers;
using LantaTix.Core.Services.Common;

namespace LantaTix.Core.Services
{
    public class WorkItemsApiService : ApiServiceBase, IWorkItemsApiService
    {
        public WorkItemsApiService(ITokenService tokenService) : base(tokenService)
        {
        }

        public async Task<IResponseData<WorkItemApiModel>> CreateWorkItem(WorkItemFieldsApiModel newWorkItem,
            string organizationName, string projectName, string type)
        {
            // Creation passes false to the mapper, where UpdateWorkItem passes true.
            var operations = WorkItemsMapper.ToOperationApiModel(newWorkItem, false);

            // The last path segment is a literal "$" followed by the type name, so type "Bug" ends
            // the path in "workitems/$Bug". The body is sent as JSON Patch rather than plain JSON.
            var httpResponse = await PostAsync<WorkItemApiModel>(
                $"{ConfigureBaseUrl(organizationName,projectName)}/_apis/wit/workitems/${type}",
                payload: operations, needAccessToken: true, parameters: new Dictionary<string, string>
                {
                    {"api-version", "5.1"}
                }, contentType: ConstantHelper.ApplicationJsonPatchJson);

            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<DeletedWorkItemInfoApiModel>> DeleteWorkItem(int workItemId, string organizationName, string projectName)
        {
            // The work item id is the last path segment, and the response is parsed as
            // deleted-item info, not as a work item.
            var httpResponse = await DeleteAsync<DeletedWorkItemInfoApiModel>(
                $"{ConfigureBaseUrl(organizationName,projectName)}/_apis/wit/workitems" +
                $"/{workItemId}", true, parameters: new Dictionary<string, string>
                {
                    {"includeIdentityRef", "true"},
                    { "api-version", "5.1" }
                });

            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<SearchedWorkItemsApiModel>> GetBatchOfWorkItems(string organizationName,
            string projectName, SearchOptionsApiModel searchOptions)
        {
            // Search goes to a separate search host with a preview api-version and does not use
            // ConfigureBaseUrl, so projectName is inserted as given.
            var httpResponse = await PostAsync<SearchedWorkItemsApiModel>(
                $"https://almsearch.dev.azure.com/{organizationName}/{projectName}/_apis/search/" +
                $"workitemsearchresults", payload: searchOptions, true, new Dictionary<string, string>
                {
                    { "api-version", "5.1-preview.1" }
                }, contentType: ConstantHelper.ApplicationJson);

            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<ItemsContainerApiModel<WorkItemApiModel>>> GetWorkItemsByIds(
            string organizationName, List<string> ids, WorkItemRevisionsFilterOptions parameters = null)
        {
            // A null options object is replaced with defaults, so ToDictionary and ProjectName can
            // be read. The project part of the URL comes from these options, not from a separate
            // argument.
            parameters ??= new WorkItemRevisionsFilterOptions();

            var filterParameters = parameters.ToDictionary();

            // Ids are sent as one comma-separated value, so ["12","40"] gives ids=12,40. Add
            // throws if the options dictionary already holds an "ids" or "api-version" key.
            filterParameters.Add("ids", string.Join(",", ids));
            filterParameters.Add("api-version", "5.1");

            var httpResponse =
                await GetAsync<ItemsContainerApiModel<WorkItemApiModel>>(
                    $"{ConfigureBaseUrl(organizationName,parameters.ProjectName)}" +
                    $"/_apis/wit/workitems", filterParameters, true);

            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<WorkItemApiModel>> GetWorkItemById(int workItemId, string organizationName,
            WorkItemRevisionsFilterOptions parameters = null)
        {
            // Handles default options the same way as GetWorkItemsByIds, but the id goes in the
            // path instead of the query.
            parameters ??= new WorkItemRevisionsFilterOptions();

            var filterParameters = parameters.ToDictionary();

            filterParameters.Add("api-version", "5.1");

            var httpResponse =
                await GetAsync<WorkItemApiModel>(
                    $"{ConfigureBaseUrl(organizationName,parameters.ProjectName)}" +
                    $"/_apis/wit/workitems" +
                    $"/{workItemId}", filterParameters, true);

            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<WiqlQueryApiResult>> GetWorkItemsByQuery(string organizationName,
            string projectName, string teamId, string query)
        {
            // The anonymous object gives a body with a single property named query that holds the
            // WIQL text.
            var queryContainer = new
            {
                query
            };

            var httpResponse =
                await PostAsync<WiqlQueryApiResult>(
                    $"{ConfigureBaseUrl(organizationName,projectName)}/{teamId}/_apis/wit/wiql",
                    payload: queryContainer, needAccessToken: true, parameters: new Dictionary<string, string>
                    {
                        {"api-version", "5.1"}
                    }, contentType: ConstantHelper.ApplicationJson);

            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<WorkItemApiModel>> UpdateWorkItem(WorkItemFieldsApiModel newWorkItem,
            int workItemId, string organizationName, string projectName, IEnumerable<OperationApiModel> linksOperations = null)
        {
            var operations = WorkItemsMapper.ToOperationApiModel(newWorkItem, true);

            // A null link list skips this block, because a null count compares as false; an empty
            // list skips it too.
            if (linksOperations?.Count() > 0)
            {
                // Keeps every link operation except those whose value is a link to work item -1,
                // the same id the taskboard selector treats as no parent. Those operations are
                // dropped rather than sent.
                var unparentingOperations = linksOperations.Where(UnparentedPredicate).ToList();
                operations.AddRange(unparentingOperations);
            }
           
            var httpResponse = await PatchAsync<WorkItemApiModel>(
                $"{ConfigureBaseUrl(organizationName,projectName)}" +
                $"/_apis/wit/workitems" +
                $"/{workItemId}",
                payload: operations, needAccessToken: true, parameters: new Dictionary<string, string>
                {
                    {"api-version", "5.1"}
                });

            return httpResponse.ToResponseData();
        }

        private bool UnparentedPredicate(OperationApiModel operationApiModel)
        {
            // Path.GetFileName returns the text after the last slash, so a URL ending in
            // "workitems/-1" yields "-1" and the operation is excluded. Operations whose Value is
            // not a WorkItemLinkApiModel are always kept.
            if (operationApiModel.Value is WorkItemLinkApiModel link && Path.GetFileName(link.WorkItemUrl) == "-1")
            {
                return false;
            }

            return true;
        }

        public async Task<IResponseData<ItemsContainerApiModel<WorkItemTypeApiModel>>> GetSupportedWorkItemTypes(
            string organizationName, string projectName)
        {
            var parameters = new Dictionary<string, string>
            {
                {"api-version", "5.1"},
            };

            var httpResponse =
                await GetAsync<ItemsContainerApiModel<WorkItemTypeApiModel>>(
                    $"{ConfigureBaseUrl(organizationName,projectName)}" +
                    $"/_apis/wit/workitemtypes", parameters, true);

            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<WorkItemApiModel>> AddLink(string organizationName, int workItemId,
            IEnumerable<OperationApiModel> linkOperations)
        {
            // An empty project name makes ConfigureBaseUrl return the organization-level address.
            // The link calls use api-version 6.0 rather than 5.1.
            var url = $"{ConfigureBaseUrl(organizationName,string.Empty)}/_apis/wit/workitems";
            var httpResponse = await PatchAsync<WorkItemApiModel>(
                $"{url}" +
                $"/{workItemId}",
                payload: linkOperations, needAccessToken: true, parameters: new Dictionary<string, string>
                {
                    {"api-version", "6.0"}
                });
            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<WorkItemApiModel>> RemoveLink(string organizationName, string workItemId, int linkIndex)
        {
            var payload = new List<OperationApiModel>
            {
                new()
                {
                    // The path points at a relation by its position, so linkIndex must match the
                    // order of the item's current relations.
                    Operation = "remove",
                    Path = $"{ApiStringConstants.RelationOperationPath}/{linkIndex}",
                    Value = null
                }
            };

            var httpResponse = await PatchAsync<WorkItemApiModel>(
                $"{ConfigureBaseUrl(organizationName, string.Empty)}/_apis/wit/workitems/{workItemId}",
                payload: payload, true, new Dictionary<string, string>
                {
                    { "api-version", "6.0" }
                });
            return httpResponse.ToResponseData();
        }

        public async Task<IResponseData<RelationContainerApiModel>> GetLinkTypes(string organizationName)
        {
            // Lists relation types for the whole organization, using the form of the base address
            // without a project.
            var httpResponse =
                await GetAsync<RelationContainerApiModel>(
                    $"{ConfigureBaseUrl(organizationName, string.Empty)}" +
                    $"/_apis/wit/workitemrelationtypes", new Dictionary<string, string>
                    {
                        {"api-version", "6.0"}
                    }, true);

            return httpResponse.ToResponseData();
        }
        public async Task<IResponseData<string>> GetIconSource(string iconName, string hexColor)
        {
            // Fetches the icon from a fixed host, with the name and color in the query string, and
            // does not use ConfigureBaseUrl. The result is wrapped by hand, copying the code and
            // the data.
            var httpResponse =
                await GetFileAsStringAsync($"https://tfsprodweu6.visualstudio.com/_apis/wit/workItemIcons/{iconName}?color={hexColor}&v2");

            return new ResponseData<string>
            {
                Code = httpResponse.ResponseCode,
                Data = httpResponse.Data
            };
        }

        private string ConfigureBaseUrl(string organizationName, string projectName)
        {
            // A non-empty project gets a leading slash: organization "org1" with project "p1"
            // gives the base followed by "org1/p1", while an empty project gives just "org1". A
            // null project name throws from Equals.
            var projectUrlPart = projectName.Equals(string.Empty) ? projectName : $"/{projectName}";

            return $"https://dev.azure.com/{organizationName}{projectUrlPart}";
        }
    }
}
