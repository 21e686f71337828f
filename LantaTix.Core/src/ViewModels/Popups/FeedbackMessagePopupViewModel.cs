/*
 * Popup view model with a single command that resets navigation to a master-detail stack ending on
 * the feedback page, with null for both navigation arguments and true for the last one.
 */
using System.Windows.Input;
using LantaTix.Base.Extensions;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    public class FeedbackMessagePopupViewModel : BaseViewModel
    {
        public FeedbackMessagePopupViewModel(INavigationService navigationService) : base(navigationService)
        {
            GoToFeedbackCommand = new SerialCommand(GoToFeedback);
        }

        public ICommand GoToFeedbackCommand { get; }

        public async System.Threading.Tasks.Task GoToFeedback()
        {
            await NavigationService.ResetNavigation<MasterDetailViewModel, CustomMasterDetailNavigationPageViewModel, FeedbackViewModel>(null, null, true);
        }
    }
}
