/*
 * Declares a BoxView that only carries gradient settings as four bindable properties. Each public
 * property wraps GetValue and SetValue, so styles, bindings and code all read and write the same
 * values.
 */
using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    /// <summary>
    /// Horizontal fade from LeftColor to RightColor between the GradientStart and GradientEnd
    /// fractions of the width; the platform renderer draws the gradient.
    /// </summary>
    public class HorizontalGradientView : BoxView
    {
        /// <summary>
        /// Both colors default to Transparent, so a view with neither color set shows nothing.
        /// </summary>
        public static readonly BindableProperty LeftColorProperty =
            BindableProperty.Create(nameof(LeftColor), typeof(Color), typeof(HorizontalGradientView), Color.Transparent);

        public static readonly BindableProperty RightColorProperty =
            BindableProperty.Create(nameof(RightColor), typeof(Color), typeof(HorizontalGradientView), Color.Transparent);

        /// <summary>
        /// The defaults 0 and 1 span the whole width. For example, 0.25 and 0.75 on a view 200 wide
        /// fade between x 50 and x 150.
        /// </summary>
        public static readonly BindableProperty GradientStartProperty =
            BindableProperty.Create(nameof(GradientStart), typeof(double), typeof(HorizontalGradientView), 0d);

        public static readonly BindableProperty GradientEndProperty =
            BindableProperty.Create(nameof(GradientEnd), typeof(double), typeof(HorizontalGradientView), 1d);

        public Color LeftColor
        {
            get => (Color)GetValue(LeftColorProperty);
            set => SetValue(LeftColorProperty, value);
        }

        public Color RightColor
        {
            get => (Color)GetValue(RightColorProperty);
            set => SetValue(RightColorProperty, value);
        }

        public double GradientStart
        {
            get => (double)GetValue(GradientStartProperty);
            set => SetValue(GradientStartProperty, value);
        }

        public double GradientEnd
        {
            get => (double)GetValue(GradientEndProperty);
            set => SetValue(GradientEndProperty, value);
        }
    }
}
