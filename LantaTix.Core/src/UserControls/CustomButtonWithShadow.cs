using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    /// <summary>
    /// Button showing TextValue; the PrimaryButton and SecondaryButton styles (TargetType Button)
    /// apply to it, and the platform draws the shadow.
    /// </summary>
    public class CustomButtonWithShadow : CustomButton
    {
        public static readonly BindableProperty TextValueProperty =
            BindableProperty.Create(nameof(TextValue), typeof(string), typeof(CustomButtonWithShadow),
                propertyChanged: (bindable, oldValue, newValue) => ((Button)bindable).Text = (string)newValue);

        public string TextValue
        {
            get => (string)GetValue(TextValueProperty);
            set => SetValue(TextValueProperty, value);
        }
    }
}
