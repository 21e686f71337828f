/*
 * Shows a tintable image and a label side by side and keeps both in step with eight bindable
 * properties. Each property is made by one factory whose change callback calls Refresh. Refresh
 * rewrites the text, text color, image source and tint from the current values, picking the
 * selected or unselected set by IsSelected.
 */
using LantaTix.Core.Controls;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    /// <summary>
    /// A text with an image on its left; the image and colors switch with IsSelected.
    /// </summary>
    public class SelectableViewWithLeftImage : ContentView
    {
        /// <summary>
        /// The image properties hold image names as strings that are assigned straight to the
        /// image's Source. Their null defaults leave the image empty until one is set.
        /// </summary>
        public static readonly BindableProperty ItemTextProperty = Create(nameof(ItemText), typeof(string), null);
        public static readonly BindableProperty SelectedLeftImageProperty = Create(nameof(SelectedLeftImage), typeof(string), null);
        public static readonly BindableProperty UnSelectedLeftImageProperty = Create(nameof(UnSelectedLeftImage), typeof(string), null);
        /// <summary>
        /// Color.Default leaves the tint and text color at their usual look until a color is given.
        /// </summary>
        public static readonly BindableProperty SelectedLeftImageColorProperty = Create(nameof(SelectedLeftImageColor), typeof(Color), Color.Default);
        public static readonly BindableProperty UnSelectedLeftImageColorProperty = Create(nameof(UnSelectedLeftImageColor), typeof(Color), Color.Default);
        public static readonly BindableProperty SelectedTextColorProperty = Create(nameof(SelectedTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty UnSelectedTextColorProperty = Create(nameof(UnSelectedTextColor), typeof(Color), Color.Default);
        /// <summary>
        /// With false as the default, the unselected image and colors are the ones shown first.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = Create(nameof(IsSelected), typeof(bool), false);

        /// <summary>
        /// The size stays 24 by 24 whichever of the two images is shown.
        /// </summary>
        private readonly TintableImage _image = new TintableImage { WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center };
        private readonly Label _label = new Label { VerticalOptions = LayoutOptions.Center };

        public string ItemText { get => (string)GetValue(ItemTextProperty); set => SetValue(ItemTextProperty, value); }
        public string SelectedLeftImage { get => (string)GetValue(SelectedLeftImageProperty); set => SetValue(SelectedLeftImageProperty, value); }
        public string UnSelectedLeftImage { get => (string)GetValue(UnSelectedLeftImageProperty); set => SetValue(UnSelectedLeftImageProperty, value); }
        public Color SelectedLeftImageColor { get => (Color)GetValue(SelectedLeftImageColorProperty); set => SetValue(SelectedLeftImageColorProperty, value); }
        public Color UnSelectedLeftImageColor { get => (Color)GetValue(UnSelectedLeftImageColorProperty); set => SetValue(UnSelectedLeftImageColorProperty, value); }
        public Color SelectedTextColor { get => (Color)GetValue(SelectedTextColorProperty); set => SetValue(SelectedTextColorProperty, value); }
        public Color UnSelectedTextColor { get => (Color)GetValue(UnSelectedTextColorProperty); set => SetValue(UnSelectedTextColorProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

        public SelectableViewWithLeftImage()
        {
            // The constructor sets no text or image. Both parts stay empty until some property
            // changes from its default and triggers Refresh.
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16, Children = { _image, _label } };
        }

        /// <summary>
        /// Every property redraws the view, so values may arrive in any order.
        /// </summary>
        private static BindableProperty Create(string propertyName, System.Type returnType, object defaultValue)
        {
            // The callback runs only when a value differs from the old one, so setting a property
            // to its default on a new view does not redraw it.
            return BindableProperty.Create(propertyName, returnType, typeof(SelectableViewWithLeftImage), defaultValue,
                propertyChanged: (bindable, oldValue, newValue) => ((SelectableViewWithLeftImage)bindable).Refresh());
        }

        private void Refresh()
        {
            // Every call rewrites all four parts, so toggling IsSelected alone swaps the image,
            // tint and text color. For example, IsSelected true with SelectedLeftImage set but
            // SelectedLeftImageColor left at Default shows the selected image with the default
            // tint.
            _label.Text = ItemText;
            _label.TextColor = IsSelected ? SelectedTextColor : UnSelectedTextColor;
            _image.Source = IsSelected ? SelectedLeftImage : UnSelectedLeftImage;
            _image.TintColor = IsSelected ? SelectedLeftImageColor : UnSelectedLeftImageColor;
        }
    }
}
