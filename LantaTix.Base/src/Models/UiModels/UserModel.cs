/*
 * Bindable user: display name, descriptor, unique name and image url raise PropertyChanged through
 * SetProperty. Id is a plain auto-property.
 */
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class UserModel : BindableBase
    {
        /// <summary>
        /// The backing fields are public, so assigning them directly skips SetProperty and raises
        /// no notification; DisplayName starts as an empty string and the other fields start as
        /// null.
        /// </summary>
        public string _uniqueName;
        public string Id { get; set; }
        public string _displayName = string.Empty;
        public string _imageUrl;
        public string _descriptor;

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        public string Descriptor
        {
            get => _descriptor;
            set => SetProperty(ref _descriptor, value);
        }

        public string UniqueName
        {
            get => _uniqueName;
            set => SetProperty(ref _uniqueName, value);
        }

        public string ImageUrl
        {
            get => _imageUrl;
            set => SetProperty(ref _imageUrl, value);
        }
    }
}
