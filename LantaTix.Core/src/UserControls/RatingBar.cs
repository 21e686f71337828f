/*
 * Builds five star buttons once in the constructor. SelectedStarValue is the only state, and every
 * change to it, from a tap or a binding, recolors the stars through ShowSelectedStars.
 */
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    /// <summary>
    /// Five stars ("★1" to "★5"); tapping one sets SelectedStarValue to its number and the stars
    /// up to it are shown selected.
    /// </summary>
    public class RatingBar : ContentView
    {
        /// <summary>
        /// A size request of -1 means no explicit size, so the stars keep their natural size until
        /// a width or height is set.
        /// </summary>
        public static readonly BindableProperty ImageWidthProperty =
            BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(RatingBar), -1d);

        public static readonly BindableProperty ImageHeightProperty =
            BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(RatingBar), -1d);

        public static readonly BindableProperty SelectedStarValueProperty =
            BindableProperty.Create(nameof(SelectedStarValue), typeof(int), typeof(RatingBar), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((RatingBar)bindable).ShowSelectedStars());

        private readonly StackLayout _stars = new StackLayout { Orientation = StackOrientation.Horizontal };

        public double ImageWidth
        {
            get => (double)GetValue(ImageWidthProperty);
            set => SetValue(ImageWidthProperty, value);
        }

        public double ImageHeight
        {
            get => (double)GetValue(ImageHeightProperty);
            set => SetValue(ImageHeightProperty, value);
        }

        public int SelectedStarValue
        {
            get => (int)GetValue(SelectedStarValueProperty);
            set => SetValue(SelectedStarValueProperty, value);
        }

        public RatingBar()
        {
            for (var value = 1; value <= 5; value++)
            {
                // The copy is needed because a for loop shares one variable across iterations.
                // Without it, every handler would read 6, its value after the loop.
                var starValue = value;
                var star = new Button { Text = "★" + starValue, BackgroundColor = Color.Transparent };
                star.SetBinding(WidthRequestProperty, new Binding(nameof(ImageWidth), source: this));
                star.SetBinding(HeightRequestProperty, new Binding(nameof(ImageHeight), source: this));
                star.Clicked += (sender, e) => SelectedStarValue = starValue;
                _stars.Children.Add(star);
            }

            Content = _stars;
            // The change callback does not run for the default 0, so this call paints the first
            // state, with all stars gray.
            ShowSelectedStars();
        }

        private void ShowSelectedStars()
        {
            // Index i is star i + 1. With a value of 3, indexes 0 to 2 turn gold and 3 and 4 stay
            // gray; 0 or less grays all stars, and 5 or more makes all gold.
            for (var i = 0; i < _stars.Children.Count; i++)
            {
                ((Button)_stars.Children[i]).TextColor = i < SelectedStarValue ? Color.Gold : Color.LightGray;
            }
        }
    }
}
