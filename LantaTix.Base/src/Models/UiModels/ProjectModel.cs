/*
 * Bindable project summary whose name, image url and description start as empty strings, so bound
 * text is not null unless null is assigned. Replacing ProjectDetails raises a notification, while
 * changes inside it are reported by that model itself.
 */
using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class ProjectModel : BindableBase
    {
        private string _name = string.Empty;
        private string _imageUrl = string.Empty;
        private string _description = string.Empty;
        /// <summary>
        /// Null until assigned, unlike the three string fields above.
        /// </summary>
        private ProjectDetailsModel _projectDetails;

        public string Id { get; set; }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string ImageUrl
        {
            get => _imageUrl;
            set => SetProperty(ref _imageUrl, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public ProjectDetailsModel ProjectDetails
        {
            get => _projectDetails;
            set => SetProperty(ref _projectDetails, value);
        }
    }
}
