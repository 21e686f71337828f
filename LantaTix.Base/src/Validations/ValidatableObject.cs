/*
 * Holds one value with the validation state of a bound form field. Setting Value raises a property
 * change but does not validate, so a caller must run Validate to refresh ErrorMessage, IsValid and
 * DisplayError.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;

namespace LantaTix.Base.Validations
{
    /// <summary>
    /// A value with validation rules. Validate runs every rule; the first failing rule's message
    /// becomes ErrorMessage and DisplayError shows it (the EntryError style binds both).
    /// </summary>
    public class ValidatableObject<T> : BindableBase
    {
        private T _value;
        /// <summary>
        /// Starts true, so a field that has never been validated reports no error.
        /// </summary>
        private bool _isValid = true;
        private bool _displayError;
        private string _errorMessage;

        public ValidatableObject(T value = default)
        {
            _value = value;
        }

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public bool IsValid
        {
            get => _isValid;
            private set => SetProperty(ref _isValid, value);
        }

        public bool DisplayError
        {
            get => _displayError;
            private set => SetProperty(ref _displayError, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set => SetProperty(ref _errorMessage, value);
        }

        public bool Validate()
        {
            // Rules are checked in list order and the check stops at the first failing one. With
            // no rules, or none failing, the message is null.
            ErrorMessage = Validations.FirstOrDefault(rule => !rule.Check(Value))?.ValidationMessage;
            // Validity comes only from the message being null, so a failing rule whose
            // ValidationMessage is null counts as a pass.
            IsValid = ErrorMessage == null;
            DisplayError = !IsValid;

            return IsValid;
        }
    }
}
