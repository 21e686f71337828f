/*
 * View model with no members of its own; its constructor only passes the navigation service to its
 * base class.
 */
using LantaTix.Base.Contracts.Managers;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels
{
    public class NavigationPageViewModel : BaseViewModel
    {
        public NavigationPageViewModel(INavigationService navigationService) 
            : base(navigationService)
        {
            
        }
    }
}
