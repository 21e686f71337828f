using LantaTix.Base.Validations;
using Xamarin.Forms;

namespace LantaTix.Core.Behaviors
{
    /// <summary>
    /// Validates the entry's bound ValidatableObject each time its text changes, so the EntryError
    /// label shows or hides the message while typing.
    /// </summary>
    public class EntryValidationBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        /// <summary>
        /// The two-way Text binding has already written the new text to Value at this point.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ((sender as Entry)?.BindingContext as ValidatableObject<string>)?.Validate();
        }
    }
}
