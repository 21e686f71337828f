/*
 * Drives the sign-in screen. The sign-in command points an embedded browser at the authorization
 * URL and shows it, and every page the browser reaches is passed to BrowserNavigated. When the URL
 * contains "code", it goes to the auth manager. On success, cookies are cleared, the browser is
 * hidden, the profile and its large avatar are stored in Settings, and the app moves to
 * organization selection. InitializeAsync resets the browser state whenever the page is
 * initialized.
 */
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Extensions;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Auth.Core.Constants;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Core.Mappers;
using Xamarin.Essentials;

namespace LantaTix.Core.ViewModels
{
    public class WelcomeViewModel : BaseViewModel
    {
        #region private members
        private readonly IAuthManager _azureManager;
        private readonly IProfileApiService _profileApiService;
        private readonly ICookieService _cookieService;
        private WebViewSource _browserUrl;
        private CookieContainer _cookies;
        private bool _isBrowserVisible;
        private ICommand _signInCommand;
        private ICommand _browserNavigatedCommand;
        #endregion

        #region public members
        public WebViewSource BrowserUrl
        {
            get => _browserUrl;
            set => SetProperty(ref _browserUrl, value);
        }
        public CookieContainer Cookies
        {
            get => _cookies;
            set => SetProperty(ref _cookies, value);
        }
        public bool IsBrowserVisible
        {
            get => _isBrowserVisible;
            set => SetProperty(ref _isBrowserVisible, value);
        }
        public ICommand BrowserNavigatedCommand => _browserNavigatedCommand ??= new SerialCommand<string>(BrowserNavigated);
        public ICommand SignInCommand => _signInCommand ??= new SerialCommand(async () =>
        {
            IsLoading = true;

            // A string converts implicitly to a URL WebViewSource, so this assignment makes the
            // bound browser load the auth URL.
            BrowserUrl = AuthenticationParameters.AuthUrl;
            IsBrowserVisible = true;
        });
        #endregion

        public WelcomeViewModel(INavigationService navigationService, IAuthManager azureManager, IProfileApiService profileApiService, ICookieService cookieService)
            : base(navigationService)
        {
            _azureManager = azureManager;
            _profileApiService = profileApiService;
            _cookieService = cookieService;
        }

        #region private helpers
        /// <summary>
        /// The check is a plain substring test, so any URL with "code" anywhere in it, such as a
        /// query parameter of that name, triggers a login attempt with the whole URL.
        /// </summary>
        private async Task BrowserNavigated(string path)
        {
            if (IsBrowserVisible)
            {
                IsLoading = true;
            }

            if (path.Contains("code"))
            {
                // ConfigureAwait(true) resumes on the captured context, so the bound properties
                // below are set on the UI thread.
                var isLogined = await _azureManager.Login(path).ConfigureAwait(true);

                if (isLogined)
                {
                    // Cookies are cleared only after a successful login; a failed login leaves the
                    // browser and its cookies untouched.
                    _cookieService.ClearAllCookies();
                    IsBrowserVisible = false;

                    var profileInfo = await MakeRequest(_profileApiService.GetCurrentProfileDetails(), true);

                    if (profileInfo.Success)
                    {
                        // The avatar is requested only after the profile succeeded; if its data is
                        // null the profile is still stored, with a null avatar string.
                        var avatarInfo = await MakeRequest(_profileApiService.GetCurrentProfileAvatar(ImageSize.Large), true);
                        Settings.CurrentProfile = ProfileMapper.ToProfileModel(profileInfo.Data, avatarInfo.Data?.Base64StringValue);

                        IsLoading = false;

                        await NavigationService.Navigate<SelectOrganizationViewModel>();
                    }
                }
                // Runs whether the login or profile request failed or succeeded, so the code
                // branch always ends the loading state.
                IsLoading = false;
            }
        }
        #endregion

        #region overridden helpers
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            // Only the first launch clears a saved profile, organization and project; setting the
            // flag keeps later launches from clearing them.
            if (!Settings.FirstLaunchHappened)
            {
                Settings.CurrentProfile = null;
                Settings.CurrentOrganization = null;
                Settings.CurrentProject = null;

                Settings.FirstLaunchHappened = true;
            }

            BrowserUrl = "";
            IsBrowserVisible = false;
            Cookies = new CookieContainer();
        }
        #endregion
    }
}
