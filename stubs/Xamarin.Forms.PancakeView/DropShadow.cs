// Stand-in for Xamarin.Forms.PancakeView: the shadow and border values and the XAML markup that makes them.
using System;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    public class DropShadow
    {
        public Color Color { get; set; }

        public Point Offset { get; set; }

        public float BlurRadius { get; set; }

        public float Opacity { get; set; }
    }

    public class Border
    {
        public Color Color { get; set; }

        public int Thickness { get; set; }
    }

    /// <summary>
    /// {ShadowMarkup Color=…, Offset=…, BlurRadius=…, Opacity=…} gives a DropShadow.
    /// </summary>
    public class ShadowMarkupExtension : DropShadow, IMarkupExtension<DropShadow>
    {
        public DropShadow ProvideValue(IServiceProvider serviceProvider)
        {
            return new DropShadow { Color = Color, Offset = Offset, BlurRadius = BlurRadius, Opacity = Opacity };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    /// <summary>
    /// {BorderMarkup Color=…, Thickness=…} gives a Border.
    /// </summary>
    public class BorderMarkupExtension : Border, IMarkupExtension<Border>
    {
        public Border ProvideValue(IServiceProvider serviceProvider)
        {
            return new Border { Color = Color, Thickness = Thickness };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
