/*
 * Loads a team's backlog work items and walks the parent-child work item tree beneath backlog
 * items, either to search it with a caller-supplied predicate or to gather iteration paths, types
 * and assignees. GetBacklogsItems refreshes the token, fetches the backlog's work item references
 * from the boards service, then resolves their ids into UI models with links through the work
 * items manager. The search and gather methods start from each backlog item's ParentWorkItem and
 * recurse through SearchInTree or SelectInTree. Before following Child relations, those methods
 * fill in missing links with UpdateLinks, which writes the links onto the passed models so later
 * walks can reuse them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Core.Managers
{
    public class BacklogsDataManager : IBacklogsDataManager
    {
        private readonly IBoardsApiService _boardsApiService;
        private readonly IWorkItemsDataManager _workItemsDataManager;
        private readonly ITokenService _tokenService;

        public BacklogsDataManager(IBoardsApiService boardsApiService, IWorkItemsDataManager workItemsDataManager, ITokenService tokenService)
        {
            _boardsApiService = boardsApiService;
            _workItemsDataManager = workItemsDataManager;
            _tokenService = tokenService;
        }
        
        public async Task<IResponseData<IEnumerable<WorkItemUiModel>>> GetBacklogsItems(string organization, string project, string team, string backlogCategory)
        {
            // The token is refreshed before the category check, so it is refreshed even when the
            // call returns early.
            await _tokenService.RefreshToken();

            // A null or empty category returns a response with default Data and Code and makes no
            // API call.
            if (backlogCategory == string.Empty || backlogCategory == null)
            {
                return new ResponseData<IEnumerable<WorkItemUiModel>>();
            }

            var workItems = await _boardsApiService.GetBoardWorkItems(organization, project, team, backlogCategory);
            // Only a non-empty reference list is resolved. Otherwise the board call's code is
            // passed on with no data, so a failure code from that call reaches the caller
            // unchanged.
            if (workItems.Data != null && workItems.Data.WorkItems.Count > 0)
            {
                // The ids are taken from each reference's Target, in the order the board service
                // returned them.
                var workItemsWithLinks = await _workItemsDataManager.GetWorkItemsWithLinks(workItems.Data.WorkItems.Select(workItem => workItem.Target.Id), organization);

                return new ResponseData<IEnumerable<WorkItemUiModel>>
                {
                    Data = workItemsWithLinks.Data,
                    Code = workItemsWithLinks.Code
                };
            }

            return new ResponseData<IEnumerable<WorkItemUiModel>>
            {
                Code = workItems.Code
            };
        }
        
        public async Task<IEnumerable<BacklogItemUiModel>> SearchBacklogItem(IEnumerable<BacklogItemUiModel> backlogsItems, string term,  System.Func<WorkItemUiModel, string, bool> predicate, string organizationName)
        {
            // An empty term returns before the walk, so no links are loaded.
            if (string.IsNullOrEmpty(term))
            {
                return new List<BacklogItemUiModel>();
            }

            var targetWorkItems = await SearchInTree(backlogsItems.Select(backlogItem => backlogItem.ParentWorkItem), term, predicate, organizationName);

            // Matches from every depth come back as top-level backlog items, so the result is flat
            // rather than a tree.
            return targetWorkItems.Select(workItem => new BacklogItemUiModel { ParentWorkItem = workItem });
        }

        public async Task<IEnumerable<string>> GetAvailableIterations(IEnumerable<BacklogItemUiModel> backlogsItems, string organizationName)
        {
            var iterationsPath = await SelectInTree(backlogsItems.Select(backlogItem => backlogItem.ParentWorkItem),
                workItem => workItem.IterationPath, organizationName);

            return iterationsPath.Distinct();
        }

        public async Task<IEnumerable<WorkItemType>> GetAvailableTypes(IEnumerable<BacklogItemUiModel> backlogsItems, string organizationName)
        {
            var types = await SelectInTree(backlogsItems.Select(backlogItem => backlogItem.ParentWorkItem),
                workItem => workItem.TypeModel.Type, organizationName);

            return types.Distinct();
        }

        public async Task<IEnumerable<TeamMemberModel>> GetAvailableUsers(IEnumerable<BacklogItemUiModel> backlogsItems, string organizationName)
        {
            // Unassigned items give null here; they are removed after Distinct below.
            var users = await SelectInTree(backlogsItems?.Select(backlogItem => backlogItem.ParentWorkItem),
                workItem => workItem.AssignedTo, organizationName);

            return users.Distinct().Where(user => user != null);
        }

        /// <summary>
        /// The result lists this level's matches first, then each item's subtree matches in input
        /// order. For example, if parent A and its child B both match, the result is [A, B].
        /// </summary>
        private async Task<IEnumerable<WorkItemUiModel>> SearchInTree(IEnumerable<WorkItemUiModel> targetWorkItemsList, string term, System.Func<WorkItemUiModel, string, bool> predicate, string organizationName)
        {
            var searchResults = new List<WorkItemUiModel>();
            var targetWorkItemUiModels = targetWorkItemsList.ToList();

            var results = targetWorkItemUiModels
                .Where(workItem => predicate(workItem, term))
                .ToList();
            
            if (results.Count > 0)
            {
                searchResults.AddRange(results);
            }
            
            if (targetWorkItemUiModels.Count > 0)
            {
                // Only items with no links are sent, in one batch call for this level. Items whose
                // links were loaded earlier skip the call.
                await UpdateLinks(targetWorkItemUiModels.Where(workItem => !(workItem.Links?.Count > 0)).ToList(), organizationName);
            }
            
            // Sibling subtrees are searched concurrently. Each recursion level may make its own
            // UpdateLinks call for the children it reaches.
            var searchTasks = targetWorkItemUiModels
                .Select(async wi =>
                {
                    var childWorkItemUiModels = wi.Links?.Where(link => link.RelationType.RelationType == WorkItemRelationTypeEnum.Child)
                        .Select(link => link.LinkedWorkItem)
                        .ToList();

                    if (childWorkItemUiModels is { Count: > 0 })
                    {
                        return await SearchInTree(childWorkItemUiModels, term, predicate, organizationName);
                    }

                    return new List<WorkItemUiModel>();
                });

            // Task.WhenAll returns results in the order of the tasks, so subtree order follows the
            // input order.
            var searchTaskResult = await Task.WhenAll(searchTasks);
            if (searchTaskResult.ToList().Count > 0)
            {
                searchResults.AddRange(new List<IEnumerable<WorkItemUiModel>>(searchTaskResult)
                    .SelectMany(group => group));
            }

            return searchResults;
        }

        /// <summary>
        /// This is the same walk as SearchInTree, but it records the selector's value for every
        /// node without filtering. Duplicates are kept, and the callers apply Distinct.
        /// </summary>
        private async Task<IEnumerable<T>> SelectInTree<T>(IEnumerable<WorkItemUiModel> targetWorkItemsList, System.Func<WorkItemUiModel, T> selector, string organizationName)
        {
            var searchResults = new List<T>();
            var targetWorkItemUiModels = targetWorkItemsList.ToList();
            
            foreach (var workItem in targetWorkItemUiModels)
            {
                searchResults.Add(selector.Invoke(workItem));
            }
            
            if (targetWorkItemUiModels.Count > 0)
            {
                await UpdateLinks(targetWorkItemUiModels.Where(workItem => !(workItem.Links?.Count > 0)).ToList(), organizationName);
            }

            var searchTasks = targetWorkItemUiModels
                .Select(async wi =>
                {
                    var childWorkItemUiModels = wi.Links?.Where(link => link.RelationType.RelationType == WorkItemRelationTypeEnum.Child)
                        .Select(link => link.LinkedWorkItem)
                        .ToList();

                    if (childWorkItemUiModels is { Count: > 0 })
                    {
                        return await SelectInTree(childWorkItemUiModels, selector, organizationName);
                    }

                    return new List<T>();
                });

            var searchTaskResult = await Task.WhenAll(searchTasks);
            if (searchTaskResult != null && searchTaskResult.ToList().Count > 0)
            {
                searchResults.AddRange(new List<IEnumerable<T>>(searchTaskResult)
                    .SelectMany(group => group));
            }

            return searchResults;
        }

        /// <summary>
        /// Response items are paired with the requested items by position, which relies on the
        /// manager returning them in id order. For example, with a request of [5, 7] and a response
        /// of [5 with two links, 7 with none], item 5 gets a new collection of two links. Item 7 is
        /// left as it was, so it is requested again on the next walk.
        /// </summary>
        private async Task UpdateLinks(List<WorkItemUiModel> workItems, string organizationName)
        {
            // An empty or null list returns without calling the manager.
            if (!(workItems?.ToList().Count > 0))
            {
                return;
            }

            var linkedWorkItemResponse = await _workItemsDataManager.GetWorkItemsWithLinks(workItems.Select(workItem => workItem.Id.ToString()), organizationName);
            if (linkedWorkItemResponse.Data?.ToList().Count > 0)
            {
                var workItemIndex = 0;
                foreach (var linkedWorkItem in linkedWorkItemResponse.Data.ToList())
                {
                    // The index advances even when an item is skipped, which keeps later response
                    // items aligned with their requests. Response items past the end of the list
                    // are ignored.
                    var currentIndex = workItemIndex++;
                    if (linkedWorkItem.Links?.Count > 0 && currentIndex < workItems.Count)
                    {
                        workItems[currentIndex].Links = new System.Collections.ObjectModel.ObservableCollection<LinkUiModel>(linkedWorkItem.Links);
                    }
                }
            }
        }
    }
}
