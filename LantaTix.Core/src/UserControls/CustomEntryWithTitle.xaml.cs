/*
 * A titled input control whose text is a bindable string that binds two-way by default, so edits
 * reach a bound view model without declaring the mode.
 */
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomEntryWithTitle : Common.CustomViewWithTitle
    {
        /// <summary>
        /// The empty-string default means TextValue starts empty rather than null until something
        /// sets it.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty TextValueProperty =
           Xamarin.Forms.BindableProperty.Create("TextValue", typeof(string), typeof(CustomEntryWithTitle), string.Empty, Xamarin.Forms.BindingMode.TwoWay);

        public string TextValue
        {
            get => (string)GetValue(TextValueProperty);
            set => SetValue(TextValueProperty, value);
        }
        public CustomEntryWithTitle()
        {
            InitializeComponent();
        }
    }
}
