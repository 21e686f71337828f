/*
 * View model with no members of its own; it only passes the navigation service to its base class.
 */
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels
{
    public class CustomMasterDetailNavigationPageViewModel : BaseViewModel
    {
        public CustomMasterDetailNavigationPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }
}
