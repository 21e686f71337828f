/*
 * Wraps read-only Azure DevOps REST calls about projects. Each method builds its query parameters
 * and pins an api-version, then sends a GET through the base class's GetAsync and converts the
 * result with ToResponseData. Project data, properties and process types come from the
 * dev.azure.com host, while the graph descriptor comes from vssps.dev.azure.com. The methods keep
 * no state of their own.
 */
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Core.Extensions;
using LantaTix.Core.Services.Common;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace LantaTix.Core.Services
{
    internal class ProjectsApiService : ApiServiceBase, IProjectsApiService
    {
        public ProjectsApiService(ITokenService tokenService) : base(tokenService)
        {
        }

        public async Task<IResponseData<ProjectApiModel>> GetProjectById(string projectId, string organizationName)
        {
            var queryStringParams = new Dictionary<string, string>
            {
                { "api-version", "5.1" }
            };

            var response = await GetAsync<ProjectApiModel>($"https://dev.azure.com/{organizationName}/_apis/projects/{projectId}", queryStringParams);
            return response.ToResponseData();
        }

        /// <summary>
        /// Takes organizationName first, unlike GetProjectById, so positional callers must watch
        /// the argument order; it also sends no query parameters, not even an api-version.
        /// </summary>
        public async Task<IResponseData<SingleValueApiModel<string>>> GetProjectDescriptor(string organizationName, string projectId)
        {
            var response = await GetAsync<SingleValueApiModel<string>>($"https://vssps.dev.azure.com/{organizationName}/_apis/graph/descriptors/{projectId}");
            return response.ToResponseData();
        }

        public async Task<IResponseData<ProjectProcessTypeApiModel>> GetProjectProcessType(string processTypeId, string organizationName)
        {
            var queryStringParams = new Dictionary<string, string>
            {
                { "api-version", "5.1-preview.2" }
            };

            var response = await GetAsync<ProjectProcessTypeApiModel>($"https://dev.azure.com/{organizationName}/_apis/work/processes/{processTypeId}", queryStringParams);
            return response.ToResponseData();
        }

        /// <summary>
        /// All keys are sent as one comma-joined value, so keys "a" and "b" become keys=a,b; called
        /// with no keys, the parameter is an empty string.
        /// </summary>
        public async Task<IResponseData<ItemsContainerApiModel<NameValueApiModel>>> GetProjectProperties(string projectId, string organizationName, params string[] keys)
        {
            var queryStringParams = new Dictionary<string, string>
            {
                { "keys", string.Join(",", keys) },
                { "api-version", "5.1-preview.1" }
            };
            var response = await GetAsync<ItemsContainerApiModel<NameValueApiModel>>($"https://dev.azure.com/{organizationName}/_apis/projects/{projectId}/properties", queryStringParams);
            return response.ToResponseData();
        }

        /// <summary>
        /// Lists the organization's projects and asks the service to include a default team image
        /// URL for each one.
        /// </summary>
        public async Task<IResponseData<ItemsContainerApiModel<ProjectApiModel>>> GetProjects(string organizationName)
        {
            var queryStringParams = new Dictionary<string, string>
            {
                { "getDefaultTeamImageUrl","true"},
                { "api-version", "5.1" }
            };

            var response = await GetAsync<ItemsContainerApiModel<ProjectApiModel>>($"https://dev.azure.com/{organizationName}/_apis/projects", queryStringParams);
            return response.ToResponseData();
        }
    }
}
