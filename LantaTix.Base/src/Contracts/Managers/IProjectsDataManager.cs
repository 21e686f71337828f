/*
 * Declares project reads for an organization, each wrapped in IResponseData: the list of projects,
 * one project by id, and the details of a given ProjectModel. GetProjectById takes a withDetails
 * flag that defaults to true.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Base.Contracts.Managers
{
    /// <summary>
    /// Projects of an organization with their details.
    /// </summary>
    public interface IProjectsDataManager
    {
        Task<IResponseData<ProjectModel>> GetProjectById(string projectId, string organizationName, bool withDetails = true);

        Task<IResponseData<ProjectDetailsModel>> GetProjectDetails(ProjectModel project, string organizationName);

        Task<IResponseData<List<ProjectModel>>> GetProjects(string organizationName);
    }
}
