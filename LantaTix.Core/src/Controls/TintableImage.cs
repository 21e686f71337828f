using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    /// <summary>
    /// Image with a tint color; the platform renderer draws the tint.
    /// </summary>
    public class TintableImage : Image
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(TintableImage), Color.Default);

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }
    }
}
