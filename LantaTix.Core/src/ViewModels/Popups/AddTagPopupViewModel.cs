using System.Windows.Input;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    /// <summary>
    /// Popup where a tag name is typed; Add hands it back to the work item page.
    /// </summary>
    public class AddTagPopupViewModel : BaseViewModel
    {
        private ICommand _addCommand;
        private string _tagName;

        public AddTagPopupViewModel(INavigationService navigationService)
            : base(navigationService)
        {
        }

        public string TagName
        {
            get => _tagName;
            set => SetProperty(ref _tagName, value);
        }

        /// <summary>
        /// The name goes back as typed; the work item page skips a blank one.
        /// </summary>
        public ICommand AddCommand => _addCommand ?? (_addCommand = new SerialCommand(async () =>
        {
            await NavigationService.GoBackAsync(new NavigationParameters { { ConstantHelper.Tag, TagName } });
        }));
    }
}
