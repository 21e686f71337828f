using LantaTix.Base.Utils;
using LantaTix.Base.Utils.Utilities.Modal;
using LantaTix.Base.Utils.Utilities.Validators;
using LantaTix.Core.Validations;
using LantaTix.Core.ViewModels.Work_Items;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls.Common
{
    /// <summary>
    /// Base for per-type work-item forms; subclasses share one validation path.
    /// </summary>
    public abstract class BaseProjectView : CustomModalView
    {
        public static readonly BindableProperty ProjectItemViewModelProperty = BindableProperty.Create(nameof(ProjectItemViewModel), typeof(ProjectItemViewModel), typeof(BaseProjectView), default(ProjectItemViewModel));

        public virtual ProjectItemViewModel? ProjectItemViewModel
        {
            get
            {
                return (ProjectItemViewModel?)GetValue(ProjectItemViewModelProperty);
            }
            set
            {
                SetValue(ProjectItemViewModelProperty, value);
            }
        }

        /// <summary>
        /// Returns false and shows the validator's error message as a 1.5-second toast when the
        /// bound view model fails validation; returns true otherwise.
        /// </summary>
        public bool ValidateView()
        {
            var result = ValidationHelper.ValidateViewWithModel(ProjectItemViewModelValidator.GetValidator(), ProjectItemViewModel);

            if (!result.IsValid)
            {
                InteractionManager.ToastInteraction.ShowMessage("Form Invalid", result.ValidationResult.ErrorMessage, 1.5);
            }

            return result.IsValid;
        }
    }
}
