/*
 * Declares wiki requests for a project, each wrapped in IResponseData. GetPages and GetSinglePage
 * both return a WikiPageApiModel, and the single page is chosen by its path within the wiki named
 * by wikiIdentifier.
 */
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Wikis of a project and their pages.
    /// </summary>
    public interface IWikiApiService
    {
        Task<IResponseData<ItemsContainerApiModel<WikiV2ApiModel>>> GetWiki(string organization, string project);

        Task<IResponseData<WikiPageApiModel>> GetPages(string organization, string project, string wikiIdentifier);

        Task<IResponseData<WikiPageApiModel>> GetSinglePage(string organization, string project, string wikiIdentifier, string path);
    }
}
