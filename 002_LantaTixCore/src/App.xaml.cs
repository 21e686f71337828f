using Auth.Core;
using LantaTix.Base;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Core.Resources;
using LantaTix.Core.ViewModels;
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

    public App() : this(null)
    {
    }

    public App(IPlatformInitializer initializer) : base(initializer)
    {
    }

    protected override async void OnInitialized()
    {
      base.OnInitialized();

      // Loads App.xaml resources, including the shared ContentPage style, before any navigation.
      InitializeComponent();

      Application.Current.UserAppTheme = OSAppTheme.Light;

      // Setup for logging
      LogHelper.Setup();

      // Logs data about the device
      DeviceInfoHelper.LogDeviceInfo();

      // Resource setup, needed for translations
      BaseStringResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;

      // Set the default culture to english for the app
      CultureInfo cultureInfo = new CultureInfo("en-US");
      // BaseStringResources keeps the device culture set above, so translations follow the device
      // while formatting defaults to en-US.
      CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
      CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;

      // Gives the app a root page while the awaited navigation below completes.
      MainPage = new Page();

      Application.Current.UserAppTheme = OSAppTheme.Light;

      // Any one missing value sends the user to the welcome flow.
      if (Settings.CurrentProfile == null || Settings.CurrentOrganization == null ||
          Settings.CurrentProject == null || !Settings.FirstLaunchHappened)
      {
        // We need to start at the Welcome page
        await NavigationService.StartFromCurrentPage<NavigationPageViewModel, WelcomeViewModel>();
      }
      else
      {
        // The absolute URI resets the navigation stack, so the overview becomes the root.
        var pathWithMasterDetail = new Uri("/MasterDetailView/CustomMasterDetailNavigationPage/OverviewView", UriKind.Absolute);
        await NavigationService.NavigateAsync(pathWithMasterDetail);
      }
    }
    
    protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
    {
      moduleCatalog.AddModule<AuthModule>();
    }
    
    protected override void OnResume()
    {
      base.OnResume();

      LogHelper.Debug();
    }

    protected override void OnSleep()
    {
      base.OnSleep();

      LogHelper.Debug();
    }
  }
}
