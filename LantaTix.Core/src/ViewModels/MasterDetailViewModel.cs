/*
 * Backs the app's menu: it builds a fixed list of menu entries, loads the organization's projects
 * and tracks which project is current. InitializeAsync fetches projects for the organization
 * stored in Settings, sorts them by name into ProjectList, and picks the stored project or else
 * the first one. Setting SelectedProject to a project other than the one in Settings writes it
 * back to Settings and publishes a ReloadData message on the event aggregator, so listening view
 * models can reload for that project. NavigateCommand marks the tapped entry as selected and
 * navigates to its page inside CustomMasterDetailNavigationPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Events;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.EventModels;
using LantaTix.Core.Mappers;
using LantaTix.Core.Resources;
using LantaTix.Core.ViewModels.Common;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace LantaTix.Core.ViewModels
{
    public class MasterDetailViewModel : BaseViewModel
    {
        #region -- Private helpers --

        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IProjectsApiService _projectsApiService;
        private readonly ITeamsApiService _teamsApiService;

        private string _currentVersion;

        #endregion

        #region -- Public properties --

        public string CurrentVersion
        {
            get => _currentVersion;
            set => SetProperty(ref _currentVersion, value);
        }

        ObservableCollection<MenuItemModel> _menuItems;
        public ObservableCollection<MenuItemModel> MenuItems
        {
            get => _menuItems;
            set => SetProperty(ref _menuItems, value);
        }

        ProfileModel _currentProfile;
        public ProfileModel CurrentProfile
        {
            get => _currentProfile;
            set => SetProperty(ref _currentProfile, value);
        }

        ProjectModel _selectedProject;
        public ProjectModel SelectedProject
        {
            get => _selectedProject;
            set
            {
                // Null is ignored, so clearing the selection (for example, an empty list in
                // InitializeAsync) never wipes the current project or the stored one.
                if (value == null)
                    return;
                
                // The backing field is updated before the Settings comparison, so re-selecting the
                // stored project refreshes the binding without publishing anything.
                SetProperty(ref _selectedProject, value);
                    // With no stored project, the picked one is stored.
                    if (Settings.CurrentProject?.Id != value.Id)
                    {
                        // Settings is updated before publishing, so by the time the message goes
                        // out the stored project already matches its Source.
                        Settings.CurrentProject = value;
                        // Pages listening for MessageSentEvent match on the text "ReloadData".
                        _eventAggregator.GetEvent<MessageSentEvent>().Publish(new MessageModel
                        {
                            Source = value,
                            Message = ConstantHelper.ReloadData
                        });
                    }
                    
            }

        }

        ObservableRangeCollection<ProjectModel> _projectList;
        public ObservableRangeCollection<ProjectModel> ProjectList
        {
            get => _projectList;
            set => SetProperty(ref _projectList, value);
        }


        #region -- SelectedMenuItem Members --

        MenuItemModel selectedMenuItem;
        public MenuItemModel SelectedMenuItem
        {
            get => selectedMenuItem;
            set => SetProperty(ref selectedMenuItem, value);
        }

        #endregion
        #endregion

        #region -- Command Implementations --

        ICommand _navigateCommand;
        public ICommand NavigateCommand
        {
            // The command is created on first read, and the same instance is returned afterwards.
            get => _navigateCommand ?? (_navigateCommand = new SerialCommand<object>(ExecuteNavigateCommand));
        }

        #endregion

        public MasterDetailViewModel(
            INavigationService navigationService,
            IProjectsApiService projectsApiService,
            IEventAggregator eventAggregator,
            ITeamsApiService teamsApiService
        )
            : base(navigationService)
        {
           
            _navigationService = navigationService;
            _projectsApiService = projectsApiService;
            _eventAggregator = eventAggregator;
            _teamsApiService = teamsApiService;

            ProjectList = new ObservableRangeCollection<ProjectModel>();
            MenuItems = new ObservableCollection<MenuItemModel>();
            // Each PageName is the segment that ExecuteNavigateCommand appends to the navigation
            // path; Overview starts with IsSelected true as the highlighted entry.
            MenuItems = new ObservableCollection<MenuItemModel>
            {
                new MenuItemModel
                {
                    Title = BaseStringResources.Overview,
                    PageName = "OverviewView",
                    Icon = "ic_overview",
                    IsSelected = true,
                },
                new MenuItemModel
                {
                    Title = BaseStringResources.WorkItems,
                    PageName = "WorkItemsView",
                    Icon = "ic_work_items"
                },
                new MenuItemModel
                { 
                    Title = BaseStringResources.Boards,
                    PageName = "BoardsView",
                    Icon = "ic_boards"
                },
                new MenuItemModel
                {
                    Title = BaseStringResources.Backlogs,
                    PageName = "BacklogsPage",
                    Icon = "ic_backlogs"
                },
                new MenuItemModel
                {
                    Title = BaseStringResources.SprintBacklogs,
                    PageName = "SprintBacklogsPage",
                    Icon = "ic_sprint_backlogs"
                },
                new MenuItemModel
                {
                    Title = BaseStringResources.Taskboard,
                    PageName = "TaskboardPage",
                    Icon = "ic_taskboard_menu"
                },
                new MenuItemModel
                {
                    Title = BaseStringResources.Wiki,
                    PageName = "WikiView",
                    Icon = "ic_wiki"
                },
                new MenuItemModel
                {
                    Title = BaseStringResources.Settings,
                    PageName = "SettingsView",
                    Icon = "ic_settings"
                },
                new MenuItemModel
                {
                    Title = BaseStringResources.Feedback,
                    PageName = "FeedbackView",
                    Icon = "ic_feedback"
                },
            };

            // Version string of the installed app, read once when the view model is built.
            CurrentVersion = Xamarin.Essentials.AppInfo.VersionString;
         }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            try
            {
                await base.InitializeAsync(parameters);
                // The profile comes straight from Settings; no request is made for it.
                CurrentProfile = Settings.CurrentProfile;
                // The organization name is null when no organization is stored, and it is passed
                // to GetProjects as it is.
                var organizationName = Settings.CurrentOrganization?.OrganizationName;
                //Get Projects
                var getProjectsResponse =
                    await MakeRequest(_projectsApiService.GetProjects(organizationName), showLoading: true);
                // When the request fails, ProjectList and SelectedProject stay as they were.
                if (getProjectsResponse.Success)
                {
                    // A null Items list gives a null projectsModel, which the null-conditional
                    // steps below carry through without adding anything.
                    var projectsModel = getProjectsResponse.Data.Items?.Select(v => v.ToProjectModel()).ToList();
                    // Sorted by Name so that ProjectList is alphabetical; for example, Beta, Alpha
                    // becomes Alpha, Beta.
                    projectsModel = projectsModel?.OrderBy(item => item.Name).ToList();
                    if (projectsModel?.Count > 0)
                    {
                        // Items are appended to whatever ProjectList already holds; nothing clears
                        // it first.
                        ProjectList.AddRange(projectsModel, NotifyCollectionChangedAction.Add);
                    }

                    // Restore the stored project if it still exists.
                    SelectedProject = ProjectList.FirstOrDefault(v => v.Id == Settings.CurrentProject?.Id);
                    // Example: if the stored project's id is no longer returned, the lookup gives
                    // null, which the setter ignores. The first project in the list is then
                    // chosen; its id differs from the stored one, so Settings is updated and
                    // ReloadData is published.
                    if (SelectedProject == null)
                    {
                        SelectedProject = ProjectList.FirstOrDefault();
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any exception, including one from the request, is passed to HandleError with its
                // message, and the selection is left as it was.
                HandleError(e, e.Message);
            }
        }

        /// <summary>
        /// Only MenuItemModel arguments have any effect; anything else, including null, does
        /// nothing.
        /// </summary>
        async Task ExecuteNavigateCommand(object menuItem)
        {
            if (menuItem is MenuItemModel item)
            {
                // All entries are cleared before the tapped one is set, so only the tapped entry
                // stays marked.
                MenuItems.ForEach(e => e.IsSelected = false);
                item.IsSelected = true;
                // The page is pushed as a child of CustomMasterDetailNavigationPage; for example,
                // the Wiki entry navigates to CustomMasterDetailNavigationPage/WikiView.
                await NavigationService.NavigateAsync($"CustomMasterDetailNavigationPage/{item?.PageName}");
            }
        }
    }
 }
