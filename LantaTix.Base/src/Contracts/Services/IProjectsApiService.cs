/*
 * Declares project requests for an organization, each wrapped in IResponseData.
 */
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Projects of an organization and their properties.
    /// </summary>
    public interface IProjectsApiService
    {
        Task<IResponseData<ProjectApiModel>> GetProjectById(string projectId, string organizationName);

        /// <summary>
        /// The descriptor comes back as a single string value.
        /// </summary>
        Task<IResponseData<SingleValueApiModel<string>>> GetProjectDescriptor(string organizationName, string projectId);

        /// <summary>
        /// Looks up a process type by its own id, not by a project id.
        /// </summary>
        Task<IResponseData<ProjectProcessTypeApiModel>> GetProjectProcessType(string processTypeId, string organizationName);

        /// <summary>
        /// keys is a params array, so callers list the property names inline, and the results come
        /// back as name-value pairs.
        /// </summary>
        Task<IResponseData<ItemsContainerApiModel<NameValueApiModel>>> GetProjectProperties(string projectId, string organizationName, params string[] keys);

        Task<IResponseData<ItemsContainerApiModel<ProjectApiModel>>> GetProjects(string organizationName);
    }
}
