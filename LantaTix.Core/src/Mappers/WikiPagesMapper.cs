/*
 * Turns a wiki page from the API, with its nested sub-pages, into a tree of WikiItemUiModel items
 * for a menu, walking the pages depth-first by recursion. Each item records its depth in
 * LevelCounter and gets an icon name. The root call uses level 0 and mainPage 0; every child is
 * mapped with mainPage -1.
 */
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;
using System.Collections.ObjectModel;

namespace LantaTix.Core.Mappers
{
    /// <summary>
    /// Wiki pages mapper.
    /// </summary>
    public static class WikiPagesMapper
    {
        public static WikiItemUiModel ToWikiItemUiModel(this WikiPageApiModel apiModel, int level = 0, int mainPage = 0)
        {
            if (apiModel != null)
            {
                var uiModel = new WikiItemUiModel
                {
                    Path = apiModel.Path,
                    Order = apiModel.Order,
                    IsParentPage = apiModel.IsParentPage,
                    GitItemPath = apiModel.GitItemPath,
                    Url = apiModel.Url,
                    RemoteUrl = apiModel.RemoteUrl,
                    Content = apiModel.Content,
                    IsNotConformant = apiModel.IsNotConformant,
                    Id = apiModel.Id,
                };

                // Only a parent page with Order 0 reached from the top call gets the home icon.
                // For example, a root page with Order 0 and sub-pages gets it, but the same page
                // mapped as a child, with mainPage -1, gets the chapter icon.
                if (uiModel.Order != 0)
                {
                    uiModel.IconSource = "ic_wiki_chapter";
                }
                else if (uiModel.Order == 0 && uiModel.IsParentPage && mainPage == 0)
                {
                    uiModel.IconSource = "ic_wiki_home";
                }
                else
                {
                    uiModel.IconSource = "ic_wiki_chapter";
                }

                // set the level of the menu
                uiModel.LevelCounter = level;

                // increase the level so the children will know that this is the level they are under him
                int nextLevel = ++level;

                if (uiModel.IsParentPage)
                {
                    uiModel.Children = new ObservableCollection<WikiItemUiModel>();

                    // SubPages is read without a null check, so a parent page needs a non-null
                    // SubPages collection.
                    foreach (var item in apiModel.SubPages)
                    {
                        var subMenu = item.ToWikiItemUiModel(nextLevel, -1);
                        uiModel.Children.Add(subMenu);
                    }
                }

                return uiModel;
            }

            // Null input gives an empty item rather than null, so Children never receives a null
            // entry.
            return new WikiItemUiModel();
        }
    }
}
