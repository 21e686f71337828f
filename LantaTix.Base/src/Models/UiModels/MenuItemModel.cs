/*
 * Menu entry whose Title, Icon and PageName are plain properties. Only IsSelected raises change
 * notifications, so selection can be toggled under a live binding.
 */
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class MenuItemModel : BindableBase
    {
        private bool _isSelected;

        public string Title { get; set; }
        public string Icon { get; set; }
        public string PageName { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

    }
}
