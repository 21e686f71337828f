/*
 * Turns project data from the projects, teams, work-items and boards services into UI models,
 * refreshing the token before each top-level request and wrapping every result in a ResponseData
 * built from the API response. GetProjects and GetProjectById map raw projects, and GetProjectById
 * can also call GetProjectDetails to attach details. GetProjectDetails reads two project
 * properties, runs five independent requests in parallel, then makes dependent calls in sequence.
 * It also writes the fetched team settings into the static Settings.TeamSettings, which the last
 * details request overwrites.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;
using LantaTix.Core.Mappers;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Core.Managers
{
    public class ProjectsDataManager : IProjectsDataManager
    {
        #region -- Private helpers --
        private readonly IProjectsApiService _projectsApiService;
        private readonly ITeamsApiService _teamsApiService;
        private readonly IWorkItemsDataManager _workItemsDataManager;
        private readonly ITokenService _tokenService;
        private readonly IBoardsDataManager _boardsDataManager;
        #endregion

        #region -- Constructor --
        public ProjectsDataManager(IProjectsApiService projectsApiService, IWorkItemsDataManager workItemsDataManager,
            ITeamsApiService teamsApiService, ITokenService tokenService, IBoardsDataManager boardsDataManager)
        {
            _projectsApiService = projectsApiService;
            _teamsApiService = teamsApiService;
            _workItemsDataManager = workItemsDataManager;
            _tokenService = tokenService;
            _boardsDataManager = boardsDataManager;
        }
        #endregion

        #region -- IProjectsDataManager implementation --  
        /// <summary>
        /// With withDetails true, the project is still returned if the details request fails;
        /// ProjectDetails simply stays unset.
        /// </summary>
        public async Task<IResponseData<ProjectModel>> GetProjectById(string projectId, string organizationName, bool withDetails = true)
        {
            await _tokenService.RefreshToken();
            var projectResponse = await _projectsApiService.GetProjectById(projectId, organizationName);

            // The wrapper starts from the API response, and Data is filled in below only when that
            // response succeeded.
            var project = new ResponseData<ProjectModel>(projectResponse);

            if (projectResponse.Success)
            {
                var projectModel = projectResponse.Data.ToProjectModel();

                // The null check guards against the mapper yielding no model, so details are never
                // requested for a missing project.
                if (withDetails && projectModel != null)
                {
                    var projectDetailsResponse = await GetProjectDetails(projectModel, organizationName);

                    if (projectDetailsResponse.Success)
                    {
                        projectModel.ProjectDetails = projectDetailsResponse.Data;
                    }
                }

                project.Data = projectModel;
            }

            return project;
        }

        /// <summary>
        /// Project.Id and Project.Name must be set: the Id drives the properties, work-item types
        /// and descriptor calls, and the Name drives the count and backlog calls.
        /// </summary>
        public async Task<IResponseData<ProjectDetailsModel>> GetProjectDetails(ProjectModel project, string organizationName)
        {
            await _tokenService.RefreshToken();
            // Only the default-team and process-template properties are requested, because nothing
            // else from the property list is read below.
            var projectPropertiesResponse =
                await _projectsApiService.GetProjectProperties(project.Id, organizationName,
                    new[] { "System.Microsoft.TeamFoundation.Team.Default", "System.ProcessTemplateType" });

            var projectDetails = new ResponseData<ProjectDetailsModel>(projectPropertiesResponse);

            if (projectPropertiesResponse.Success && projectPropertiesResponse.Data.Items != null)
            {
                var projectProperties = projectPropertiesResponse.Data.Items;

                var teamId = projectProperties.FirstOrDefault(v => v.Name == "System.Microsoft.TeamFoundation.Team.Default")?.Value;
                var processTemplateId = projectProperties.FirstOrDefault(v => v.Name == "System.ProcessTemplateType")?.Value;

                // Without either id the later calls cannot be addressed, so the wrapper returns
                // with Data unset, even though the properties call succeeded.
                if (string.IsNullOrWhiteSpace(teamId) || string.IsNullOrWhiteSpace(processTemplateId))
                {
                    return projectDetails;
                }

                // These start as empty responses so each variable is definitely assigned before
                // the lambdas below capture and overwrite it.
                IResponseData<List<WorkItemTypeModel>> supportedWorkItemTypesResponse = new ResponseData<List<WorkItemTypeModel>>();
                IResponseData<int> numberOfCreatedWorkItemsResponse = new ResponseData<int>();
                IResponseData<int> numberOfCompletedWorkItemsResponse = new ResponseData<int>();
                IResponseData<ProjectProcessTypeApiModel> projectProcessTypeResponse = new ResponseData<ProjectProcessTypeApiModel>();
                IResponseData<SingleValueApiModel<string>> projectDescriptor = new ResponseData<SingleValueApiModel<string>>();

                // The five requests are independent, so they run concurrently, each lambda writing
                // only its own variable. WhenAll finishes before any of those variables is read,
                // and it rethrows if any task throws.
                await Task.WhenAll(
                    Task.Run(async () => supportedWorkItemTypesResponse = await _workItemsDataManager.GetSupportedWorkItemTypes(organizationName, project.Id)),
                    Task.Run(async () => numberOfCreatedWorkItemsResponse = await _workItemsDataManager.GetNumberOfCreatedWorkItems(organizationName, project.Name, teamId)),
                    Task.Run(async () => numberOfCompletedWorkItemsResponse = await _workItemsDataManager.GetNumberOfCompletedWorkItems(organizationName, project.Name, teamId)),
                    Task.Run(async () => projectProcessTypeResponse = await _projectsApiService.GetProjectProcessType(processTemplateId, organizationName)),
                    Task.Run(async () => projectDescriptor = await _projectsApiService.GetProjectDescriptor(organizationName, project.Id))
                );

                // This call needs the descriptor from the parallel batch, so it runs afterwards. A
                // failed descriptor call passes a null value, and a missing member list becomes an
                // empty collection below.
                var teamMembersResponse = await _teamsApiService.GetTeamMembers(organizationName, projectDescriptor.Data?.Value);
                var teamMembers = teamMembersResponse.Data?.Items?
                    .Select(v => v.ToTeamMemberModel(organizationName))
                    .ToList();

                // A failed process-type call hands the mapper a null name.
                var projectProcessType = EnumsMapper.KeyToProjectProcessType(projectProcessTypeResponse.Data?.Name);

                // For Agile projects the Account work-item type is removed. For example, a list of
                // Bug, Account and Task becomes Bug and Task, and a null list becomes empty.
                if (projectProcessType == ProjectProcessType.Agile)
                {
                    supportedWorkItemTypesResponse.Data =
                        new List<WorkItemTypeModel>((supportedWorkItemTypesResponse.Data ?? new List<WorkItemTypeModel>()).Where(v =>
                            v.Type != WorkItemType.Account));
                }

                var teamSettings = await _teamsApiService.GetTeamSettings(organizationName, project.Id, teamId);
                // The settings are stored in shared static state, so every details request
                // replaces them for all readers.
                Settings.TeamSettings = teamSettings;

                // The result goes straight into an ObservableCollection constructor, which throws
                // if it is null.
                var supportedBacklogCategories = await _boardsDataManager.GetBacklogLevels(organizationName, project.Name, teamId);

                projectDetails.Data = new ProjectDetailsModel
                {
                    DefaultTeamId = teamId,
                    ProjectProcessType = projectProcessType,
                    NumberOfCreatedWorkItems = numberOfCreatedWorkItemsResponse.Data,
                    NumberOfCompletedWorkItems = numberOfCompletedWorkItemsResponse.Data,
                    SupportedWorkItemsTypesModels = new ObservableCollection<WorkItemTypeModel>(supportedWorkItemTypesResponse.Data ?? new List<WorkItemTypeModel>()),
                    SupportedBacklogCategories = new ObservableCollection<BacklogCategory>(supportedBacklogCategories),
                    MembersList = new ObservableCollection<TeamMemberModel>(teamMembers ?? new List<TeamMemberModel>())
                };
            }

            return projectDetails;
        }

        public async Task<IResponseData<List<ProjectModel>>> GetProjects(string organizationName)
        {
            await _tokenService.RefreshToken();
            var projectsResponse = await _projectsApiService.GetProjects(organizationName);

            var projects = new ResponseData<List<ProjectModel>>(projectsResponse);

            // On failure the wrapper returns with Data unset, and on success each item is mapped
            // to a ProjectModel.
            if (projectsResponse.Success)
            {
                var projectsModels = projectsResponse.Data.Items.Select(v => v.ToProjectModel());
                projects.Data = new List<ProjectModel>(projectsModels);
            }

            return projects;
        }
        #endregion
    }
}
