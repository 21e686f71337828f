using Xamarin.Forms;

namespace LantaTix.Core.UserControls.Common
{
    /// <summary>
    /// Grid base for titled form controls. Title defaults to null.
    /// </summary>
    public class CustomViewWithTitle : Grid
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
