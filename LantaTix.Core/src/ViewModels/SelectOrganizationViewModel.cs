/*
 * Lists the signed-in profile's organizations and, when one is picked, makes it current together
 * with a project before opening the overview. InitializeAsync loads organizations for
 * Settings.CurrentProfile, sorts them by name and leaves out the one already current. Picking an
 * organization fetches its projects sorted by name. It then requests project details in that
 * order, stopping at the first request that does not throw. A successful details request writes
 * the organization and project to Settings, and navigation then resets to the master-detail
 * overview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Mappers;
using LantaTix.Core.Resources;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels
{
    public class SelectOrganizationViewModel : BaseViewModel
    {
        private readonly IOrganizationsApiService _organizationsApiService;
        private readonly IProjectsDataManager _projectsDataManager;
        private ObservableRangeCollection<OrganizationModel> _organizationsList;
        private ICommand _selectOrganizationCommand;

        public ObservableRangeCollection<OrganizationModel> OrganizationsList
        {
            get => _organizationsList;
            set => SetProperty(ref _organizationsList, value);
        }

        public ICommand SelectOrganizationCommand => _selectOrganizationCommand ??
                                                     (_selectOrganizationCommand = new SerialCommand<OrganizationModel>(ExecuteOrganizationSelectedCommand));

        public SelectOrganizationViewModel(INavigationService navigationService,
                                           IOrganizationsApiService organizationsApiService,
                                           IProjectsDataManager projectsDataManager) : base(navigationService)
        {
            _projectsDataManager = projectsDataManager;
            _organizationsApiService = organizationsApiService;

            OrganizationsList = new ObservableRangeCollection<OrganizationModel>();
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            // A default DateTime means no launch has been recorded yet. The time is stored once in
            // UTC and kept unchanged on later visits.
            if (Settings.FirstLaunchDateTime == DateTime.MinValue)
            {
                Settings.FirstLaunchDateTime = DateTime.UtcNow;
            }

            var id = Settings.CurrentProfile?.Id;

            // Without a profile id nothing is requested and the list stays empty.
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            IsLoading = true;

            var organizationsResponse = await _organizationsApiService.GetOrganizations(id);

            if (organizationsResponse.Success)
            {
                // Items are mapped to OrganizationModel and then ordered by OrganizationName; for
                // example, Gamma, Alpha, Beta becomes Alpha, Beta, Gamma.
                var organizations = organizationsResponse.Data.Items.Select(v => v.ToOrganizationModel()).ToList()?
                                                         .OrderBy(item => item.OrganizationName).ToList();

                if (organizations != null)
                {
                    // remove current to exclude duplications
                    organizations.Remove(organizations.FirstOrDefault(organization => organization.OrganizationId == Settings.CurrentOrganization?.OrganizationId));
                    OrganizationsList.AddRange(organizations, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                }
            }

            IsLoading = false;
        }

        private async Task ExecuteOrganizationSelectedCommand(OrganizationModel selectedOrganization)
        {
            try
            {
                // A null selectedOrganization throws here and ends in the outer catch. A blank
                // name returns before any loading starts.
                var currentOrganizationName = selectedOrganization.OrganizationName;

                if (string.IsNullOrWhiteSpace(currentOrganizationName))
                {
                    return;
                }

                IsLoading = true;

                var projectsResponse = await MakeRequest(_projectsDataManager.GetProjects(currentOrganizationName));

                if (!projectsResponse.Success)
                {
                    return;
                }

                var projects = projectsResponse.Data.OrderBy(item => item.Name).ToList();

                // An organization with no projects only shows an alert, leaving the stored
                // organization and project as they were.
                if (!projects.Any())
                {
                    IsLoading = false;
                    UserDialogs.Alert(BaseStringResources.NoProjectsErrorString);

                    return;
                }

                // Example with projects A and B: if A's details succeed, both settings are written
                // and the loop stops. If A's response fails without throwing, the loop still stops
                // and nothing is saved. Only an exception from A's request moves on to B.
                foreach (var project in projects)
                {
                    try
                    {
                        var projectDetailsResponse = await MakeRequest(_projectsDataManager.GetProjectDetails(project, currentOrganizationName));
                        if (projectDetailsResponse.Success)
                        {
                            project.ProjectDetails = projectDetailsResponse.Data;
                            // The organization and its project are saved together, only when the
                            // details succeed.
                            Settings.CurrentOrganization = selectedOrganization;
                            Settings.CurrentProject = project;
                        }

                        break;
                    }
                    catch (Exception e)
                    {
                        HandleError(e, "");
                    }
                }

                IsLoading = false;

                // This reads the stored setting, not a result of the loop above.
                if (Settings.CurrentProject is null)
                {
                    UserDialogs.Alert(BaseStringResources.UnsupportedTypeOfProject);
                    return;
                }

                // In Prism, an absolute URI replaces the whole navigation stack with the
                // master-detail page, its navigation page and the overview, so Back does not
                // return to this page.
                var overviewPageUri = new Uri("/MasterDetailView/CustomMasterDetailNavigationPage/OverviewView", UriKind.Absolute);
                await NavigationService.NavigateAsync(overviewPageUri);
            }
            catch (Exception e)
            {
                IsLoading = false;
                HandleError(e, "");
            }
        }
    }
}
