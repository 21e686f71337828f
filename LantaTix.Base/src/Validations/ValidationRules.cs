using System.Globalization;

namespace LantaTix.Base.Validations
{
    /// <summary>
    /// A check on a value and the message shown when it fails.
    /// </summary>
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }

        bool Check(T value);
    }

    /// <summary>
    /// Fails for null, empty or blank text.
    /// </summary>
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; } = "This field is required";

        public bool Check(T value) => !string.IsNullOrWhiteSpace(value?.ToString());
    }

    /// <summary>
    /// Passes empty text and numbers such as "3" or "2.5"; fails any other text.
    /// </summary>
    public class IsNumberRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; } = "Enter a number";

        public bool Check(T value) => string.IsNullOrWhiteSpace(value?.ToString())
            || double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out _);
    }
}
