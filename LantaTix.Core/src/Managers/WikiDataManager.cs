/*
 * Wraps an injected wiki API service for the three wiki lookups. Each method awaits one service
 * call and reads the response's Data. The wiki list comes back as returned, while pages are
 * converted to UI models through WikiPagesMapper.
 */
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Mappers;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace LantaTix.Core.Managers
{
    /// <summary>
    /// Wiki Data Manager
    /// </summary>
    /// <seealso cref="LantaTix.Base.Contracts.Managers.IWikiDataManager" />
    public class WikiDataManager : IWikiDataManager
    {
        #region Attributes

        /// <summary>
        /// Assigned once in the constructor and used by every method.
        /// </summary>
        private readonly IWikiApiService _wikiApiService;

        #endregion
        #region Constructor
        public WikiDataManager(IWikiApiService wikiApiService) => _wikiApiService = wikiApiService;
        #endregion

        #region Methods

        public async Task<ItemsContainerApiModel<WikiV2ApiModel>> GetWiki(string organizationName, string project)
        {
            var response = await _wikiApiService.GetWiki(organizationName, project);
            // Returned as is, without mapping.
            return response.Data;
        }

        public async Task<ObservableRangeCollection<WikiItemUiModel>> GetPagesOfWiki(string organizationName, string project, string wikiIdentifier)
        {
            var response = await _wikiApiService.GetPages(organizationName, project, wikiIdentifier);

            // Only the SubPages of the returned response are mapped here.
            var pages = response.Data.SubPages;

            var finalPagesToAdd = new ObservableRangeCollection<WikiItemUiModel>();
            var index = 0;

            foreach (var page in pages.OrderBy(page => page.Order))
            {
                // The post-decrement passes the current value, then lowers it: the first page by
                // Order gets 0, the second -1, the third -2.
                var mappedPage = WikiPagesMapper.ToWikiItemUiModel(page, 0, index--);
                finalPagesToAdd.Add(mappedPage);
            }

            return finalPagesToAdd;
        }

        public async Task<WikiItemUiModel> GetWikiPage(string organizationName, string project, string wikiIdentifier, string path)
        {
            var response = await _wikiApiService.GetSinglePage(organizationName, project, wikiIdentifier, path);

            // Uses the single-argument mapper overload, unlike the list method.
            return WikiPagesMapper.ToWikiItemUiModel(response.Data);
        }

        #endregion
    }
}
