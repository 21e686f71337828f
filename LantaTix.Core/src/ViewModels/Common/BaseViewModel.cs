/*
 * Common base for the app's view models, tying Prism's navigation lifecycle to debug logging and
 * holding shared services. It works out the page name from the navigation URI in InitializeAsync,
 * or in OnNavigatedTo if that runs first, and logs the name at each lifecycle step. Requests go
 * through MakeRequest, which hands them to RequestHelper along with this view model. HandleError
 * is the shared failure path: it hides the loader, logs the exception, reports it to App Center
 * and shows a network-error toast.
 */
using Acr.UserDialogs;
using LantaTix.Base;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Core.Helpers;
using LantaTix.Core.Resources;
using Microsoft.AppCenter.Crashes;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LantaTix.Core.ViewModels.Common
{
    public class BaseViewModel : BindableBase, INavigationAware, IInitializeAsync, IDestructible
    {
        #region Fields.
        /// <summary>
        /// Page name taken from the navigation URI; it stays null until InitializeAsync or
        /// OnNavigatedTo sets it.
        /// </summary>
        private string _currentPage;
        private bool _isLoading;
        private string _title;
        private IUserDialogs _userDialog;

        private ICommand _goBackCommand;
        #endregion

        #region Services and UI.
        public IConnectivityService ConnectivityService { get; }
        public INavigationService NavigationService { get; }
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Resolved from the app container on first use and cached after that; the as cast gives
        /// null if the resolved object is not an IUserDialogs.
        /// </summary>
        public IUserDialogs UserDialogs => _userDialog ??
            (_userDialog = AppBase.ContainerInstance.Resolve(typeof(IUserDialogs)) as IUserDialogs);
        #endregion

        #region Commands.
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public ICommand GoBackCommand => _goBackCommand ??
            (_goBackCommand = new Base.Extensions.SerialCommand(async () => await NavigationService.GoBackAsync()));
        #endregion

        #region Constructors.
        public BaseViewModel(INavigationService navigationService)
        {
            // Taken from the app container here rather than passed in through the constructor.
            ConnectivityService = AppBase.ContainerInstance.TryToResolve<IConnectivityService>();
            NavigationService = navigationService;
        }
        #endregion

        #region Overrides.
        public virtual Task InitializeAsync(INavigationParameters parameters)
        {
            _currentPage =
                NavigationExtention.CurrentPageFromNavigationUriPath(NavigationService.GetNavigationUriPath());

            LogHelper.Debug($"{_currentPage}, params: {parameters.ToStringSafe()}, " +
                            $"navigation stack: {NavigationService.GetNavigationUriPath()}");

            return Task.CompletedTask;
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            // Sets the page name only if InitializeAsync has not already done so.
            if (_currentPage == null)
            {
                _currentPage =
                    NavigationExtention.CurrentPageFromNavigationUriPath(NavigationService.GetNavigationUriPath());
            }

            LogHelper.Debug(_currentPage);
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
            LogHelper.Debug($"{_currentPage}, params: {parameters.ToStringSafe()}");
        }

        public virtual void Destroy()
        {
            LogHelper.Debug(_currentPage);
        }
        #endregion

        #region Public helpers.
        /// <summary>
        /// Passes this view model, the task and showLoading to RequestHelper, which produces the
        /// response.
        /// </summary>
        public async Task<IResponseData<T>> MakeRequest<T>(Task<IResponseData<T>> taskMethod, bool showLoading = true)
        {
            return await RequestHelper.MakeRequest(this, taskMethod, showLoading);
        }
        #endregion

        #region Protected helpers.
        /// <summary>
        /// Hides any loading dialog first so it does not stay over the toast, then logs the
        /// exception and reports it to App Center Crashes.
        /// </summary>
        protected virtual void HandleError(Exception ex, string error = "")
        {
            UserDialogs.HideLoading();

            LogHelper.Error(ex);
            Crashes.TrackError(ex);

            UserDialogs.Toast(BaseStringResources.NetworkError);
        }
        #endregion
    }
}
