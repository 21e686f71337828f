/*
 * Declares the backlog operations the UI uses. One call loads a category's items as
 * WorkItemUiModel results wrapped in IResponseData. The others take an already loaded set of
 * BacklogItemUiModel trees and an organization name, and derive from them a search result or the
 * iterations, types and users they contain.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Base.Contracts.Managers
{
    /// <summary>
    /// Backlog items of a category and what their trees hold.
    /// </summary>
    public interface IBacklogsDataManager
    {
        Task<IResponseData<IEnumerable<WorkItemUiModel>>> GetBacklogsItems(string organization, string project, string team, string backlogCategory);

        /// <summary>
        /// The predicate decides, for each work item and the term, whether that item matches.
        /// </summary>
        Task<IEnumerable<BacklogItemUiModel>> SearchBacklogItem(IEnumerable<BacklogItemUiModel> backlogsItems, string term, Func<WorkItemUiModel, string, bool> predicate, string organizationName);

        Task<IEnumerable<string>> GetAvailableIterations(IEnumerable<BacklogItemUiModel> backlogsItems, string organizationName);

        Task<IEnumerable<WorkItemType>> GetAvailableTypes(IEnumerable<BacklogItemUiModel> backlogsItems, string organizationName);

        Task<IEnumerable<TeamMemberModel>> GetAvailableUsers(IEnumerable<BacklogItemUiModel> backlogsItems, string organizationName);
    }
}
