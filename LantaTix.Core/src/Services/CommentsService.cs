/*
 * Reads and deletes work item comments through the Azure DevOps wit comments endpoint.
 * ConfigureApiUrl builds the comments path for one work item, and the single-comment calls append
 * the comment id to that path. ConfigureUrlParams turns optional filter options into query
 * parameters and always adds api-version 5.1-preview. GetNextComments works differently: it
 * fetches a ready-made URL with no parameters added, for following a paging link.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels.Comments;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Core.Extensions;
using LantaTix.Core.Services.Common;

namespace LantaTix.Core.Services
{
    public class CommentsService : ApiServiceBase, ICommentsService
    {
        public CommentsService(ITokenService tokenService) : base(tokenService) { }

        public async Task<IResponseData<CommentsContainerApiModel>> GetComments(string organizationName, string projectName, int workItemId, CommentFilterOptions filterOptions = null)
        {
            var apiUrl = ConfigureApiUrl(organizationName, projectName, workItemId);
            var urlParams = ConfigureUrlParams(filterOptions);

            var response = await GetAsync<CommentsContainerApiModel>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }

        /// <summary>
        /// nextUrl is requested exactly as given, with no api-version or filter parameters added,
        /// so it must already carry everything the server needs.
        /// </summary>
        public async Task<IResponseData<CommentsContainerApiModel>> GetNextComments(string nextUrl)
        {
            var response = await GetAsync<CommentsContainerApiModel>(nextUrl).ConfigureAwait(false);
            return response.ToResponseData();
        }

        public async Task<IResponseData<CommentApiModel>> GetCommentById(string organizationName, string projectName, int workItemId, int commentId, CommentFilterOptions filterOptions = null)
        {
            var apiUrl = ConfigureApiUrl(organizationName, projectName, workItemId) + $"/{commentId}";
            var urlParams = ConfigureUrlParams(filterOptions);

            var response = await GetAsync<CommentApiModel>(apiUrl, urlParams).ConfigureAwait(false);
            return response.ToResponseData();
        }

        public async Task<IResponseData<bool>> DeleteComment(string organizationName, string projectName, int workItemId, int commentId)
        {
            var apiUrl = ConfigureApiUrl(organizationName, projectName, workItemId) + $"/{commentId}";
            var urlParams = ConfigureUrlParams(null); //Comment Delete API Url doesn't need any input parameters, but apiVersion

            var response = await DeleteAsync<bool>(apiUrl, true, urlParams).ConfigureAwait(false);
            // Data is overwritten with IsSuccessful, so the caller gets true or false from the
            // HTTP outcome rather than from anything deserialized from the body.
            response.Data = response.IsSuccessful;

            return response.ToResponseData();
        }

        private Dictionary<string, string> ConfigureUrlParams(CommentFilterOptions filterOptions)
        {
            // A null filter is replaced with default options so ToDictionary always has an object
            // to read; the resulting keys depend on those defaults.
            if (filterOptions == null)
            {
                filterOptions = new CommentFilterOptions();
            }

            var urlParams = filterOptions.ToDictionary();
            // Add throws if the dictionary returned by ToDictionary already has an api-version
            // key.
            urlParams.Add("api-version", "5.1-preview");

            return urlParams;
        }

        private string ConfigureApiUrl(string organizationName, string projectName, int workItemId)
        {
            return $@"https://dev.azure.com/{organizationName}/{projectName}/_apis/wit/workitems/{workItemId}/comments";
        }
    }
}
