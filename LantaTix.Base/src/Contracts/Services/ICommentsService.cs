/*
 * Declares comment requests for one work item, each wrapped in IResponseData. Lists of comments
 * arrive page by page as CommentsContainerApiModel.
 */
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels.Comments;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Comments of a work item.
    /// </summary>
    public interface ICommentsService
    {
        Task<IResponseData<CommentsContainerApiModel>> GetComments(string organizationName, string projectName, int workItemId, CommentFilterOptions filterOptions = null);

        /// <summary>
        /// Takes the URL of the next page as it is, instead of organization, project and work item
        /// id, to fetch the page after an earlier GetComments result.
        /// </summary>
        Task<IResponseData<CommentsContainerApiModel>> GetNextComments(string nextUrl);

        Task<IResponseData<CommentApiModel>> GetCommentById(string organizationName, string projectName, int workItemId, int commentId, CommentFilterOptions filterOptions = null);

        /// <summary>
        /// The outcome is a bool carried inside IResponseData.
        /// </summary>
        Task<IResponseData<bool>> DeleteComment(string organizationName, string projectName, int workItemId, int commentId);
    }
}
