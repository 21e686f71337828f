/*
 * Collects a feedback message and a star rating from the user and posts them through the feedback
 * API service, reporting the outcome with toasts. The SendFeedback command runs Send, which reads
 * TextValue and StarValue and, on success, resets both to empty and to the default rating. While
 * the page is shown on iOS, keyboard show and hide events from the keyboard service toggle
 * IsKeyboardShown, which a view can bind to. The handlers attached in OnNavigatedTo must be
 * detached in OnNavigatedFrom, which is why both methods check the platform in the same way.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Resources;
using LantaTix.Core.ViewModels.Common;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Essentials;

namespace LantaTix.Core.ViewModels
{
    public class FeedbackViewModel : BaseMasterDetailViewModel
    {
        private string _textValue;
        private bool _isKeyboardShown;
        /// <summary>
        /// Current rating. When it equals ConstantHelper.DefaultRateBarValue, the user has not
        /// rated, and Send then sends 0.
        /// </summary>
        private int _starValue;
        private readonly IFeedbackApiService _feedbackApiService;
        private readonly IKeyboardService _keyboardService;

        public ICommand SendFeedback { get; private set; }
        public ICommand RatingBarCommand { get; private set; }

        public string TextValue { get => _textValue; set => SetProperty(ref _textValue, value); }
        public bool IsKeyboardShown { get => _isKeyboardShown; set => SetProperty(ref _isKeyboardShown, value); }
        public int StarValue
        {
            get => _starValue;
            set => SetProperty(ref _starValue, value); 
        }


        public FeedbackViewModel(INavigationService navigationService,
            IProjectsDataManager projectsDataManager,
            IEventAggregator eventAggregator,
            IFeedbackApiService feedbackApiService,
            IKeyboardService keyboardService)
            : base(navigationService, projectsDataManager, eventAggregator)
        {
            _feedbackApiService = feedbackApiService;
            _keyboardService = keyboardService;
             
            SendFeedback = new SerialCommand(Send);
            // Starts the rating bar at its default, which Send treats as no rating given.
            StarValue = ConstantHelper.DefaultRateBarValue;
            
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Handlers are attached only on iOS; on other platforms IsKeyboardShown stays false.
            if(DeviceInfo.Platform == DevicePlatform.iOS)
            {
                _keyboardService.KeyboardWillShow += KeyboardServiceOnKeyboardWillShow;
                _keyboardService.KeyboardWillHide += KeyboardServiceOnKeyboardWillHide;
            }

        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Detaching here matches the attach in OnNavigatedTo. Without it, each return to
                // this page would add another pair of handlers, and the service would keep this
                // view model referenced.
                _keyboardService.KeyboardWillShow -= KeyboardServiceOnKeyboardWillShow;
                _keyboardService.KeyboardWillHide -= KeyboardServiceOnKeyboardWillHide;
            }
                
        }

        private void KeyboardServiceOnKeyboardWillHide(object sender, Base.Helpers.KeyboardEventArgs e)
        {
            IsKeyboardShown = false;
        }

        private void KeyboardServiceOnKeyboardWillShow(object sender, Base.Helpers.KeyboardEventArgs e)
        {
            IsKeyboardShown = true;
        }

        private async Task Send()
        {
            // Null or empty text is rejected with a toast and nothing is sent; whitespace-only
            // text passes this check.
            if (!string.IsNullOrEmpty(TextValue))
            {
                try
                {
                    HttpResponse response;
                    // An untouched rating bar is sent as rating 0, so the default value itself
                    // never reaches the API.
                    if (StarValue == ConstantHelper.DefaultRateBarValue)
                    {
                        response = await _feedbackApiService.SendFeedback(TextValue, 0);
                    }
                    else
                    {
                        response = await _feedbackApiService.SendFeedback(TextValue, StarValue);
                    }
                    // An unsuccessful response shows no toast and keeps the text and rating as
                    // they were.
                    if (response.IsSuccessful)
                    {
                        UserDialogs.Toast(BaseStringResources.MessageSentSuccessfully);
                        TextValue = string.Empty;
                        StarValue = ConstantHelper.DefaultRateBarValue;
                    }
                }
                catch (FeatureNotSupportedException)
                {
                    // Both catch blocks show the same request-error toast, so an exception from
                    // the API call ends here instead of leaving the command.
                    UserDialogs.Toast(BaseStringResources.RequestError);
                }
                catch (Exception)
                {
                    UserDialogs.Toast(BaseStringResources.RequestError);
                }
            }
            else
            {
                UserDialogs.Toast(BaseStringResources.EmptyMessageText);
            }
        }

    }
}
