/*
 * Boots the Xamarin.Forms app on Prism. RegisterTypes fills the container with services, data
 * managers and page/view-model pairs, and ConfigureModuleCatalog adds the auth module.
 * OnInitialized then sets the theme, logging and cultures before it picks the first screen from
 * saved settings. If any saved selection is missing or the first-launch flag is unset, the app
 * opens the welcome flow; otherwise it follows a fixed absolute path into the master-detail shell.
 * Every segment of that path must match a name registered in RegisterTypes. The sleep and resume
 * hooks only add a log call after the base handling.
 */
using Acr.UserDialogs;
using Auth.Core;
using LantaTix.Base;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Core.Managers;
using LantaTix.Core.Resources;
using LantaTix.Core.Services;
using LantaTix.Core.ViewModels;
using LantaTix.Core.ViewModels.Popups;
using LantaTix.Core.Views;
using LantaTix.Core.Views.Popups;
using System;
using System.Diagnostics;
using System.Globalization;
using Plugin.Multilingual;
using Prism;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrismApplicationBase = Prism.PrismApplicationBase;

namespace LantaTix.Core
{
  public partial class App : AppBase
  {
    public static int Width { get; set; }

    /// <summary>
    /// Chains to the main constructor with no platform initializer, so no platform-specific
    /// registrations come in this way.
    /// </summary>
    public App() : this(null)
    {
    }

    public App(IPlatformInitializer initializer) : base(initializer)
    {
    }

    protected override async void OnInitialized()
    {
      // The base runs first, so anything it prepares exists before the XAML resources load and
      // navigation starts.
      base.OnInitialized();

      InitializeComponent();

      // Forces light mode whatever the device theme is.
      Application.Current.UserAppTheme = OSAppTheme.Light;

      // Setup for logging
      LogHelper.Setup();

      // Logs data about the device
      DeviceInfoHelper.LogDeviceInfo();

      // Resource setup, needed for translations
      BaseStringResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;

      // Set the default culture to english for the app
      CultureInfo cultureInfo = new CultureInfo("en-US");
      // Number and date formatting on threads follows en-US. The string resources above still
      // follow the device language, so text is translated while formats stay fixed.
      CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
      CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;

      // Gives the app a blank page to show until the awaited navigation below puts up a real
      // screen.
      MainPage = new Page();

      Application.Current.UserAppTheme = OSAppTheme.Light;

      // The welcome flow runs when any one of the three saved selections is null or the
      // first-launch flag is false. For example, a profile and an organization but no project
      // still leads to Welcome.
      if (Settings.CurrentProfile == null || Settings.CurrentOrganization == null ||
          Settings.CurrentProject == null || !Settings.FirstLaunchHappened)
      {
        // We need to start at the Welcome page
        await NavigationService.StartFromCurrentPage<NavigationPageViewModel, WelcomeViewModel>();
      }
      else
      {
        // In Prism, a leading slash makes the path absolute, which replaces the whole navigation
        // stack instead of pushing onto it. Each segment is looked up by the name given in
        // RegisterForNavigation below.
        var pathWithMasterDetail = new Uri("/MasterDetailView/CustomMasterDetailNavigationPage/OverviewView", UriKind.Absolute);
        await NavigationService.NavigateAsync(pathWithMasterDetail);
      }
    }
    
    protected override void RegisterTypes(IContainerRegistry containerRegistry)
    {
      base.RegisterTypes(containerRegistry);

      // Outside services (IEventAggregator comes with the application base; AuthModule adds
      // IAzureAuthService and ITokenService)
      containerRegistry.RegisterInstance<IUserDialogs>(UserDialogs.Instance);

      // Services
      containerRegistry.RegisterSingleton<IConnectivityService, ConnectivityService>();
      // Register gives a new instance each time the type is resolved. Only ConnectivityService
      // above is a singleton shared by everyone who asks for it.
      containerRegistry.Register<ISecureStorageService, SecureStorageService>();
      containerRegistry.Register<IProfileApiService, ProfileApiService>();
      containerRegistry.Register<IOrganizationsApiService, OrganizationsApiService>();
      containerRegistry.Register<IProjectsApiService, ProjectsApiService>();
      containerRegistry.Register<ITeamsApiService, TeamsApiService>();
      containerRegistry.Register<IWorkItemsApiService, WorkItemsApiService>();
      containerRegistry.Register<IBoardsApiService, BoardsApiService>();
      containerRegistry.Register<IIterationsApiService, IterationsApiService>();
      containerRegistry.Register<ITaskboardApiService, TaskboardApiService>();
      containerRegistry.Register<IWikiApiService, WikiApiService>();
      containerRegistry.Register<ICommentsService, CommentsService>();
      containerRegistry.Register<IFeedbackApiService, FeedbackApiService>();

      // Managers
      containerRegistry.Register<IAuthManager, AuthManager>();
      containerRegistry.Register<IProjectsDataManager, ProjectsDataManager>();
      containerRegistry.Register<IWorkItemsDataManager, WorkItemsDataManager>();
      containerRegistry.Register<IBoardsDataManager, BoardsDataManager>();
      containerRegistry.Register<IBacklogsDataManager, BacklogsDataManager>();
      containerRegistry.Register<IIterationsDataManager, IterationsDataManager>();
      containerRegistry.Register<ITaskboardDataManager, TaskboardDataManager>();
      containerRegistry.Register<IWikiDataManager, WikiDataManager>();

      // Pages, each with its view model; a page reached by its view's name in a navigation
      // string (the start path, the menu's PageName) is also registered under that name.
      containerRegistry.RegisterTypeForViewModelNavigation<NavigationPage, NavigationPageViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<WelcomeView, WelcomeViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<SelectOrganizationView, SelectOrganizationViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<MasterDetailView, MasterDetailViewModel>();
      // This name registration is what lets the start path resolve "MasterDetailView". The same
      // holds for the two registrations that follow.
      containerRegistry.RegisterForNavigation<MasterDetailView>();
      containerRegistry.RegisterTypeForViewModelNavigation<CustomMasterDetailNavigationPage, CustomMasterDetailNavigationPageViewModel>();
      containerRegistry.RegisterForNavigation<CustomMasterDetailNavigationPage>();
      containerRegistry.RegisterTypeForViewModelNavigation<OverviewView, OverviewViewModel>();
      containerRegistry.RegisterForNavigation<OverviewView>();
      containerRegistry.RegisterTypeForViewModelNavigation<WikiView, WikiViewModel>();
      containerRegistry.RegisterForNavigation<WikiView>();
      containerRegistry.RegisterTypeForViewModelNavigation<WikiItemView, WikiItemViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<SettingsView, SettingsViewModel>();
      containerRegistry.RegisterForNavigation<SettingsView>();
      containerRegistry.RegisterTypeForViewModelNavigation<FeedbackView, FeedbackViewModel>();
      containerRegistry.RegisterForNavigation<FeedbackView>();
      // The view model type is fully qualified because its Work_Items namespace is not imported at
      // the top of the file.
      containerRegistry.RegisterTypeForViewModelNavigation<WorkItemsView, LantaTix.Core.ViewModels.Work_Items.WorkItemsViewModel>();
      containerRegistry.RegisterForNavigation<WorkItemsView>();
      containerRegistry.RegisterTypeForViewModelNavigation<NewWorkItemPageView, NewWorkItemPageViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<BoardsView, BoardsViewModel>();
      containerRegistry.RegisterForNavigation<BoardsView>();
      containerRegistry.RegisterTypeForViewModelNavigation<BacklogsPage, BacklogsPageViewModel>();
      containerRegistry.RegisterForNavigation<BacklogsPage>();
      // Both types are named through Iterations sub-namespaces, which are reached relative to
      // LantaTix.Core.
      containerRegistry.RegisterTypeForViewModelNavigation<Views.Iterations.SprintBacklogsPage, ViewModels.Iterations.SprintBacklogsPageViewModel>();
      containerRegistry.RegisterForNavigation<Views.Iterations.SprintBacklogsPage>();
      containerRegistry.RegisterTypeForViewModelNavigation<TaskboardPage, TaskboardPageViewModel>();
      containerRegistry.RegisterForNavigation<TaskboardPage>();

      // Popups
      containerRegistry.RegisterTypeForViewModelNavigation<UserInfoPopupView, UserInfoPopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<FeedbackMessagePopupView, FeedbackMessagePopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<WorkItemsFilterPopup, WorkItemsFilterPopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<SelectWorkItemTypePopupView, SelectWorkItemTypePopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<SearchWorkItemPopupView, SearchWorkItemPopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<AddTagPopupView, AddTagPopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<AddLinkPopupView, AddLinkPopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<BoardFilterPopupView, BoardFilterPopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<BacklogsFilterPopupView, BacklogsFilterPopupViewModel>();
      containerRegistry.RegisterTypeForViewModelNavigation<SprintBacklogsFilterPopupView, SprintBacklogsFilterPopupViewModel>();
    }

    protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
    {
      // Adding AuthModule here brings in the auth registrations named above alongside the app's
      // own.
      moduleCatalog.AddModule<AuthModule>();
    }
    
    protected override void OnResume()
    {
      base.OnResume();

      // Adds a debug log entry each time the app resumes.
      LogHelper.Debug();
    }

    protected override void OnSleep()
    {
      base.OnSleep();

      // Adds a debug log entry each time the app goes to sleep.
      LogHelper.Debug();
    }
  }
}
