/*
 * Wraps the Azure DevOps work REST endpoints for boards, board columns and backlogs, and returns
 * each typed result as IResponseData. Every method follows the same three steps. It builds a query
 * dictionary holding only the api-version, puts organization, project and team (plus a board or
 * backlog id where needed) into the URL path, and passes both to the inherited GetAsync, which
 * deserializes into the requested model. The raw response is then converted with ToResponseData,
 * so callers get the same wrapper shape for every endpoint. Board and column calls pin version
 * 5.1, while the two backlog calls pin 6.1-preview.1.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers.Costants;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Extensions;
using LantaTix.Core.Services.Common;

namespace LantaTix.Core.Services
{
    public class BoardsApiService : ApiServiceBase, IBoardsApiService
    {
        public BoardsApiService(ITokenService tokenService) : base(tokenService) { }

        public async Task<IResponseData<ItemsContainerApiModel<BoardApiModel>>> GetBoards(string organization, string project, string team)
        {
            var urlParams = new Dictionary<string, string>
            {
                { "api-version", "5.1" }
            };

            // Path segments are interpolated exactly as the caller passes them, with no encoding
            // applied here.
            var apiUrl = $"https://dev.azure.com/{organization}/{project}/{team}/_apis/work/boards";

            var response = await GetAsync<ItemsContainerApiModel<BoardApiModel>>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }

        public async Task<IResponseData<BoardApiModel>> GetBoard(string organization, string project, string team, string id)
        {
            var urlParams = new Dictionary<string, string>
            {
                { "api-version", "5.1" }
            };

            var apiUrl = $"https://dev.azure.com/{organization}/{project}/{team}/_apis/work/boards/{id}";

            var response = await GetAsync<BoardApiModel>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }

        /// <summary>
        /// Scoped to one team's board, named by the board parameter; the two-argument overload
        /// below asks for the project-level column list instead.
        /// </summary>
        public async Task<IResponseData<ItemsContainerApiModel<BoardColumnApiModel>>> GetBoardColumns(string organization, string project, string team, string board)
        {
            var urlParams = new Dictionary<string, string>
            {
                { "api-version", "5.1" }
            };

            var apiUrl = $"https://dev.azure.com/{organization}/{project}/{team}/_apis/work/boards/{board}/columns";

            var response = await GetAsync<ItemsContainerApiModel<BoardColumnApiModel>>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }

        public async Task<IResponseData<ItemsContainerApiModel<BoardColumnApiModel>>> GetBoardColumns(string organization, string project)
        {
            var urlParams = new Dictionary<string, string>
            {
                { "api-version", "5.1" }
            };

            // This path has no team segment, so it lists board columns for the project as a whole.
            var apiUrl = $"https://dev.azure.com/{organization}/{project}/_apis/work/boardcolumns";

            var response = await GetAsync<ItemsContainerApiModel<BoardColumnApiModel>>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }

        /// <summary>
        /// The backlog endpoints use a preview api-version, so these two calls depend on the server
        /// still accepting 6.1-preview.1.
        /// </summary>
        public async Task<IResponseData<BacklogLevelConfigurationsListApiModel>> GetBacklogListLevels(string organization, string project, string team)
        {
            var urlParams = new Dictionary<string, string>
            {
                { "api-version", "6.1-preview.1" }
            };

            var apiUrl = $"https://dev.azure.com/{organization}/{project}/{team}/_apis/work/backlogs";

            var response = await GetAsync<BacklogLevelConfigurationsListApiModel>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }


        /// <summary>
        /// When backlog is omitted, the Requirement key from WorkItemBacklogCategoryKeys becomes
        /// the backlog path segment.
        /// </summary>
        public async Task<IResponseData<BacklogWorkItemsApiModel>> GetBoardWorkItems(string organization, string project, string team, string backlog = WorkItemBacklogCategoryKeys.Requirement)
        {
            var urlParams = new Dictionary<string, string>
            {
                { "api-version", "6.1-preview.1" }
            };

            var apiUrl = $"https://dev.azure.com/{organization}/{project}/{team}/_apis/work/backlogs/{backlog}/workItems";

            var response = await GetAsync<BacklogWorkItemsApiModel>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }
    }
}
