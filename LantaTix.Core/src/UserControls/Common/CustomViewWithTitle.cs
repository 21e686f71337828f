using Xamarin.Forms;

namespace LantaTix.Core.UserControls.Common
{
    /// <summary>
    /// Base for titled form controls; the subclass XAML sets its single child as Content. Title
    /// defaults to null.
    /// </summary>
    public partial class CustomViewWithTitle : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomViewWithTitle), default(string));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
