using System.Windows.Input;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    /// <summary>
    /// Button with a text and an image that runs ClickCommand when clicked.
    /// </summary>
    public class CustomButton : Button
    {
        public static readonly BindableProperty ClickCommandProperty =
            BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(CustomButton),
                propertyChanged: (bindable, oldValue, newValue) => ((Button)bindable).Command = (ICommand)newValue);

        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }
    }
}
