/*
 * Bindable user profile: display name, email address and avatar value each raise PropertyChanged
 * through SetProperty when they change.
 */
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class ProfileModel : BindableBase
    {
        private string _displayName;
        private string _emailAddress;
        private string _avatarBase64Value;
        /// <summary>
        /// Id is a public field rather than a property, so setting it raises no change
        /// notification.
        /// </summary>
        public string Id;

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public string AvatarBase64Value
        {
            get => _avatarBase64Value;
            set => SetProperty(ref _avatarBase64Value, value);
        }
    }
}
