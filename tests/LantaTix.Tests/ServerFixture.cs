using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Auth.Core.Constants;
using Auth.Core.Services;
using DevOpsServer;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Services;
using LantaTix.Core.Managers;
using LantaTix.Core.Services;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace LantaTix.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// Starts the stand-in server once per run on a free loopback port, points LANTATIX_SERVER at
    /// it, signs in as the program does and wires the program's services and managers by hand.
    /// </summary>
    public partial class ServerFixture : IAsyncLifetime
    {
        public const string Organization = "lantatix-demo";

        public WebApplication Server { get; private set; }
        public ISecureStorageService SecureStorage { get; private set; }
        public ITokenService TokenService { get; private set; }
        public IWorkItemsApiService WorkItemsApi { get; private set; }
        public IWorkItemsDataManager WorkItems { get; private set; }
        public IProjectsDataManager Projects { get; private set; }
        public IBoardsDataManager Boards { get; private set; }
        public IBacklogsDataManager Backlogs { get; private set; }
        public IIterationsDataManager Iterations { get; private set; }
        public IWikiDataManager Wiki { get; private set; }

        public async Task InitializeAsync()
        {
            Server = DevOpsServerHost.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable(HttpClientService.ServerVariable, Server.Address());

            // Some Core classes are internal; they are built as the container would build them.
            SecureStorage = Create<ISecureStorageService>("Services.SecureStorageService");
            TokenService = new TokenService(SecureStorage);
            WorkItemsApi = new WorkItemsApiService(TokenService);
            var projectsApi = Create<IProjectsApiService>("Services.ProjectsApiService", TokenService);
            var teamsApi = Create<ITeamsApiService>("Services.TeamsApiService", TokenService);
            var boardsApi = new BoardsApiService(TokenService);
            WorkItems = Create<IWorkItemsDataManager>("Managers.WorkItemsDataManager", WorkItemsApi, TokenService);
            Boards = new BoardsDataManager(boardsApi, WorkItemsApi, TokenService);
            Projects = new ProjectsDataManager(projectsApi, WorkItems, teamsApi, TokenService, Boards);
            Backlogs = new BacklogsDataManager(boardsApi, WorkItems, TokenService);
            Iterations = new IterationsDataManager(new IterationsApiService(TokenService), WorkItemsApi, TokenService, teamsApi, projectsApi);
            Wiki = new WikiDataManager(new WikiApiService(TokenService));

            // The authorize page answers at once with a redirect carrying the code.
            using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            using var answer = await browser.GetAsync(HttpClientService.MapUrl(AuthenticationParameters.AuthUrl));
            var auth = new AuthManager(new AzureAuthService(), TokenService, SecureStorage);
            if (!await auth.Login(answer.Headers.Location?.ToString()))
                throw new InvalidOperationException("Sign-in at the stand-in server failed.");
        }

        /// <summary>
        /// Chooses the organization and the named project as the organization page does (projects,
        /// then the project's details) and keeps them in Settings; returns the project.
        /// </summary>
        public async Task<ProjectModel> UseProject(string name)
        {
            var project = (await Projects.GetProjects(Organization)).Data.Single(p => p.Name == name);
            project.ProjectDetails = (await Projects.GetProjectDetails(project, Organization)).Data;
            Settings.CurrentOrganization = new OrganizationModel { OrganizationName = Organization };
            Settings.CurrentProject = project;
            return project;
        }

        public Task DisposeAsync() => Server.StopAsync();

        private static T Create<T>(string type, params object[] args) =>
            (T)Activator.CreateInstance(typeof(AuthManager).Assembly.GetType("LantaTix.Core." + type), args);
    }
}
