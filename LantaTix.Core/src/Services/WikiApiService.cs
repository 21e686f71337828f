/*
 * Reads a project's Azure DevOps wikis: the list of wikis, the full page tree of one wiki, or a
 * single page with its content. Every method first calls RefreshToken on the token service it was
 * constructed with. It then builds the query, sends a GET through the base class and wraps the
 * result with ToResponseData. GetPages and GetSinglePage use the same pages endpoint and differ
 * only in their query parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Core.Extensions;
using LantaTix.Core.Services.Common;

namespace LantaTix.Core.Services
{
    public class WikiApiService :ApiServiceBase, IWikiApiService
    {
        /// <summary>
        /// Holds the same token service that is passed to the base constructor, kept here so each
        /// request can refresh the token first.
        /// </summary>
        private readonly ITokenService _tokenService;

        public async Task<IResponseData<ItemsContainerApiModel<WikiV2ApiModel>>> GetWiki(string organization, string project)
        {
            _tokenService.RefreshToken();
            var queryStringParams = new Dictionary<string, string>
            { 
                { "api-version", "5.1" }
            };
            var url = $"https://dev.azure.com/{organization}/{project}/_apis/wiki/wikis";
            var response = await GetAsync<ItemsContainerApiModel<WikiV2ApiModel>>(url, queryStringParams);
            return response.ToResponseData();
        }

        public async Task<IResponseData<WikiPageApiModel>> GetPages(string organization, string project, string wikiIdentifier)
        {
            _tokenService.RefreshToken();
            // Starting at path "/" with recursionLevel full asks for the whole page hierarchy from
            // the root, and no includeContent flag is sent.
            var queryStringParams = new Dictionary<string, string>
            {
                { "path", "/" },
                { "recursionLevel", "full" },
                { "api-version", "5.1" }
            };
            var url = $"https://dev.azure.com/{organization}/{project}/_apis/wiki/wikis/{wikiIdentifier}/pages";
            var response = await GetAsync<WikiPageApiModel>(url, queryStringParams);
            return response.ToResponseData();
        }

        public async Task<IResponseData<WikiPageApiModel>> GetSinglePage(string organization, string project, string wikiIdentifier, string path)
        {
            _tokenService.RefreshToken();
            // Here the caller's path is the starting point, recursionLevel oneLevel limits the
            // result to that page and its direct children, and includeContent asks for the page
            // text.
            var queryStringParams = new Dictionary<string, string>
            {
                { "path", path },
                { "recursionLevel", "oneLevel" },
                { "api-version", "5.1" },
                { "includeContent", "True" }
            };
            var url = $"https://dev.azure.com/{organization}/{project}/_apis/wiki/wikis/{wikiIdentifier}/pages";
            var response = await GetAsync<WikiPageApiModel>(url, queryStringParams);
            return response.ToResponseData();
        }

        public WikiApiService(ITokenService tokenService) : base(tokenService)
        {
            _tokenService = tokenService;
        }
    }
}
