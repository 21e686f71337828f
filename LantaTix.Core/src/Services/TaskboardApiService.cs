using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Core.Extensions;
using LantaTix.Core.Services.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LantaTix.Core.Services
{
    /// <summary>
    /// Taskboard endpoints are scoped by organization, project and team, and all use the
    /// 6.0-preview.1 API version.
    /// </summary>
    public class TaskboardApiService : ApiServiceBase, ITaskboardApiService
    {
        public TaskboardApiService(ITokenService tokenService) : base(tokenService)
        {
        }

        /// <summary>
        /// Gets columns along with their information.
        /// </summary>
        /// <param name="organizationName">Name of organization</param>
        /// <param name="projectName">Name of project</param>
        /// <param name="teamId">Team ID</param>
        /// <returns>The columns for specific team.</returns>
        public async Task<IResponseData<TaskboardColumnsContainerApiModel>> GetColumns(
            string organizationName, string projectName, string teamId)
        {
            var queryStringParams = new Dictionary<string, string>
            {
                { "api-version", "6.0-preview.1" }
            };

            // Team id sits in the path between project and the _apis segment; the request fails if
            // teamId does not belong to the project.
            var response = await GetAsync<TaskboardColumnsContainerApiModel>($"https://dev.azure.com/{organizationName}/{projectName}/{teamId}/_apis/work/taskboardcolumns", queryStringParams);
            return response.ToResponseData();
        }

        /// <summary>
        /// Gets all work items within iteration for specific team.
        /// </summary>
        /// <param name="organizationName">Name of organization</param>
        /// <param name="projectName">Name of project</param>
        /// <param name="teamId">Team ID</param>
        /// <param name="iterationId">Iteration ID</param>
        /// <returns>A collection of work items.</returns>
        public async Task<IResponseData<ItemsContainerApiModel<TaskboardWorkItemInfoApiModel>>> GetAlldWorkItems(string organizationName, string projectName, string teamId, string iterationId)
        {
            var queryStringParams = new Dictionary<string, string>
            {
                { "api-version", "6.0-preview.1" }
            };

            // The iteration id is the final path segment, so only work items from that one
            // iteration are returned.
            var response = await GetAsync<ItemsContainerApiModel<TaskboardWorkItemInfoApiModel>>($"https://dev.azure.com/{organizationName}/{projectName}/{teamId}/_apis/work/taskboardworkitems/{iterationId}", queryStringParams);
            return response.ToResponseData();
        }

        /// <summary>
        /// Moves a work item to a different column.
        /// </summary>
        /// <param name="organizationName">Name of organization</param>
        /// <param name="projectName">Name of project</param>
        /// <param name="teamId">Team ID</param>
        /// <param name="iterationId">Iteration ID</param>
        /// <param name="workItemId">Unique work item ID</param>
        /// <param name="columnName">Name of column to which to move the work item to</param>
        /// <returns>No content.</returns>
        public async Task<IResponseData> MoveWorkItem(string organizationName, string projectName, string teamId, string iterationId, int workItemId, string columnName)
        {
            var queryStringParams = new Dictionary<string, string>
            {
                { "api-version", "6.0-preview.1" }
            };

            // Anonymous object so the serialized body has exactly one property, newColumnName; the
            // property name must match the API's field.
            var taskboardWorkItemApiModel = new
            {
                newColumnName = columnName
            };
            // Named arguments skip PatchAsync's optional parameters; the body is sent as
            // application/json, and both the iteration and the work item id are in the path.
            var response = await PatchAsync(
                $"https://dev.azure.com/{organizationName}/{projectName}/{teamId}/_apis/work/taskboardworkitems/{iterationId}/{workItemId}",
                taskboardWorkItemApiModel,
                queryStringParams: queryStringParams,
                mediaType: ConstantHelper.ApplicationJson);
            return response.ToResponseData();
        }
    }
}
