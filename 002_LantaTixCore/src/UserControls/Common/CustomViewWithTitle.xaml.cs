using Xamarin.Forms;

namespace LantaTix.Core.UserControls.Common
{
    public class CustomViewWithTitle : ContentView
    {
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public CustomViewWithTitle()
        {
        }

        /// <summary>
        /// The name must match Title for XAML binding. Title reads null until a caption is set.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(CustomViewWithTitle), null, BindingMode.OneWay);
    }
}
