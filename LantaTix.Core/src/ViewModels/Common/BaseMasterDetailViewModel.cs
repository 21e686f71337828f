/*
 * Base for master-detail screens that keeps the shown project in step with Settings.CurrentProject
 * and loads the project's details when they are missing. InitializeAsync copies the project from
 * Settings and stamps the shared session start. OnNavigatedTo subscribes to ReloadData messages,
 * may show the one-time feedback popup, and calls ReloadCurrentProject when details are absent,
 * recording the outcome in WasProjectUpdatedInNavigatedTo for subclasses. OnNavigatedFrom marks
 * the screen as disappeared and unsubscribes, so the next arrival subscribes again and
 * NeedToReloadData reports true. Subclasses learn of fresh data through ReloadDataEvent.
 */
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Events;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.EventModels;
using LantaTix.Core.ViewModels.Popups;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LantaTix.Core.ViewModels.Common
{
    public class BaseMasterDetailViewModel : BaseViewModel
    {
        #region Static members.
        /// <summary>
        /// Static, so every instance shares it: the first InitializeAsync of any subclass sets it,
        /// and later screens keep that value for the rest of the process.
        /// </summary>
        private static DateTime? _currentSessionLaunchDateTime;
        #endregion

        #region Fields.
        private readonly IProjectsDataManager _projectsDataManager;

        private ProjectModel _currentProject;

        /// <summary>
        /// Set in OnNavigatedFrom and cleared on initialize and at the end of OnNavigatedTo; while
        /// it is true, NeedToReloadData is true.
        /// </summary>
        private bool _isDisappeared;
        /// <summary>
        /// Stops a second subscription, since OnNavigatedTo runs on each arrival and
        /// OnNavigatedFrom unsubscribes on each departure.
        /// </summary>
        private bool _isSubscribedToMessageSentEvent;

        private MessageSentEvent _messageSentEvent;

        private IEventAggregator _eventAggregator;

        private ICommand _openMenuCommand;

        /// <summary>
        /// Tells subclasses whether the latest OnNavigatedTo tried to reload the project (true) or
        /// found its details already present (false).
        /// </summary>
        protected bool WasProjectUpdatedInNavigatedTo;
        #endregion

        #region Events.
        /// <summary>
        /// Raised with null args at the end of every ReloadCurrentProject call that passes the
        /// early-return check, whether or not a request was sent.
        /// </summary>
        protected EventHandler ReloadDataEvent;
        #endregion

        #region Properties.
        public MessageSentEvent MessageSentEvent
        {
            get => _messageSentEvent;
            set => SetProperty(ref _messageSentEvent, value);
        }

        public ProjectModel CurrentProject
        {
            get => _currentProject;
            set => SetProperty(ref _currentProject, value);
        }

        /// <summary>
        /// Example: shown project id 3 and Settings id 5 gives true; it is also true when nothing
        /// is shown, Settings has no details, or the screen has left.
        /// </summary>
        private bool NeedToReloadData
        {
            get
            {
                return CurrentProject?.Id != Settings.CurrentProject?.Id ||
                       CurrentProject == null ||
                       Settings.CurrentProject?.ProjectDetails == null || _isDisappeared;
            }
        }

        public ICommand OpenMenuCommand =>
            _openMenuCommand ?? (_openMenuCommand = new Base.Extensions.SerialCommand(() =>
            {
                // Ignores taps while a load is running.
                if (IsLoading)
                {
                    return;
                }

                _eventAggregator.GetEvent<MessageSentEvent>().Publish(new MessageModel
                {
                    Source = this,
                    Message = ConstantHelper.OpenMenu,
                });
            }));
        #endregion

        #region Constructor.
        public BaseMasterDetailViewModel(INavigationService navigationService,
                                         IProjectsDataManager projectsDataManager,
                                         IEventAggregator eventAggregator) : base(navigationService)
        {
            _projectsDataManager = projectsDataManager;
            _eventAggregator = eventAggregator;

            MessageSentEvent = eventAggregator.GetEvent<MessageSentEvent>();
        }
        #endregion

        #region Event handlers.
        /// <summary>
        /// The subscription filter lets only ReloadData messages through, and each one resets
        /// navigation to the master-detail root with the overview page.
        /// </summary>
        private async void OnMessageReceived(MessageModel obj)
        {
            await NavigationService.ResetNavigation<MasterDetailViewModel, CustomMasterDetailNavigationPageViewModel,
                OverviewViewModel>();
        }
        #endregion

        #region Overrides.
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (!_isSubscribedToMessageSentEvent)
            {
                // Passing false for keeping the subscriber reference alive makes the event hold
                // this handler weakly.
                MessageSentEvent.Subscribe(OnMessageReceived, ThreadOption.PublisherThread, false,
                    model => model.Message == ConstantHelper.ReloadData);
                _isSubscribedToMessageSentEvent = true;
            }

            // Skipped until InitializeAsync has stamped the session start.
            if (_currentSessionLaunchDateTime.HasValue)
            {
                // Example: first launch two hours ago, this session started five minutes ago and
                // the popup not yet shown, so the popup opens and the flag is then set, so later
                // arrivals skip it.
                if ((DateTime.UtcNow - Settings.FirstLaunchDateTime).TotalHours > 1 &&
                    (DateTime.UtcNow - _currentSessionLaunchDateTime.Value).TotalMinutes > 1 &&
                    !Settings.WasFeedbackPopupShown)
                {
                    await NavigationService.Navigate<FeedbackMessagePopupViewModel>();

                    Settings.WasFeedbackPopupShown = true;
                }
            }

            if (CurrentProject?.ProjectDetails == null)
            {
                await ReloadCurrentProject();
                WasProjectUpdatedInNavigatedTo = true;
            }
            else
            {
                WasProjectUpdatedInNavigatedTo = false;
            }

            // Cleared last, so ReloadCurrentProject above still sees the disappearance left by
            // OnNavigatedFrom when the user returns.
            _isDisappeared = false;
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            _isDisappeared = true;

            if (_isSubscribedToMessageSentEvent)
            {
                MessageSentEvent.Unsubscribe(OnMessageReceived);

                _isSubscribedToMessageSentEvent = false;
            }
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            _isDisappeared = false;

            // Seeds the shown project before the first OnNavigatedTo checks its details.
            CurrentProject = Settings.CurrentProject;

            if (!_currentSessionLaunchDateTime.HasValue)
            {
                _currentSessionLaunchDateTime = DateTime.UtcNow;
            }

            await base.InitializeAsync(parameters);
        }
        #endregion

        #region Protected helpers.
        /// <summary>
        /// Without forceReload it returns early when nothing needs reloading or a load is running.
        /// A request is sent only when forced or when Settings holds a project without details; in
        /// every other case it just refreshes the shown project from Settings and raises
        /// ReloadDataEvent.
        /// </summary>
        protected async Task ReloadCurrentProject(bool forceReload = false)
        {
            if (!forceReload && (!NeedToReloadData || IsLoading))
            {
                return;
            }

            if (forceReload || Settings.CurrentProject != null && Settings.CurrentProject.ProjectDetails == null)
            {
                // IsLoading is reset before the response is checked, so a failed response clears
                // it too.
                IsLoading = true;
                
                string organizationName = Settings.CurrentOrganization?.OrganizationName;
                var response = await MakeRequest(_projectsDataManager.GetProjectDetails(Settings.CurrentProject, organizationName));
                
                IsLoading = false;
                
                if (response.Success)
                {
                    // Changes the model read from Settings and assigns it back, so the Settings
                    // setter receives the updated project.
                    var serCurrentProject = Settings.CurrentProject;

                    serCurrentProject.ProjectDetails = response.Data;

                    Settings.CurrentProject = serCurrentProject;
                }
            }

            CurrentProject = Settings.CurrentProject;
            
            ReloadDataEvent?.Invoke(this, null);
        }
        #endregion
    }
}
