/*
 * Declares wiki reads for a project, and none of its results is wrapped in IResponseData. GetWiki
 * returns an API container rather than a UI model, pages come as an ObservableRangeCollection of
 * WikiItemUiModel, and a single page is chosen by its path.
 */
using System.Threading.Tasks;
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Base.Contracts.Managers
{
    /// <summary>
    /// Wikis of a project, their page trees and single pages.
    /// </summary>
    public interface IWikiDataManager
    {
        Task<ItemsContainerApiModel<WikiV2ApiModel>> GetWiki(string organizationName, string project);

        Task<ObservableRangeCollection<WikiItemUiModel>> GetPagesOfWiki(string organizationName, string project, string wikiIdentifier);

        Task<WikiItemUiModel> GetWikiPage(string organizationName, string project, string wikiIdentifier, string path);
    }
}
