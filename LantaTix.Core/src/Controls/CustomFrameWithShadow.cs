/*
 * A Frame with bindable shadow settings: ShadowRadius (default 8), ShadowOpacity (default 0.2) and
 * HasShadow (default false), which hides the inherited Frame.HasShadow. Nothing in this class
 * draws a shadow from these values. The constructor sets a white background, with a white border
 * on Android and a transparent one elsewhere.
 */
using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
  public  class CustomFrameWithShadow:Frame
    {
        /// <summary>
        /// The radius and HasShadow are created TwoWay, so a binding can write their values back to
        /// its source. ShadowOpacity uses the default mode.
        /// </summary>
        public static readonly BindableProperty ShadowRadiusProperty =
        BindableProperty.Create("ShadowRadius", typeof(float), typeof(CustomFrameWithShadow), 8f, BindingMode.TwoWay);
        public float ShadowOpacity
        {
            set { SetValue(ShadowOpacityProperty, value); }
            get { return (float)GetValue(ShadowOpacityProperty); }
        }
        public float ShadowRadius
        {
            set { SetValue(ShadowRadiusProperty, value); }
            get { return (float)GetValue(ShadowRadiusProperty); }
        }
        public bool HasShadow
        {
            set { SetValue(HasShadowProperty, value); }
            get { return (bool)GetValue(HasShadowProperty); }
        }
        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create("HasShadow", typeof(bool), typeof(CustomFrameWithShadow), false, BindingMode.TwoWay);

        public static readonly BindableProperty ShadowOpacityProperty =
            BindableProperty.Create(
                propertyName: "ShadowOpacity",
                returnType: typeof(float),
                declaringType: typeof(CustomFrameWithShadow),
                defaultValue: 0.2f);

        public CustomFrameWithShadow()
        {
            BackgroundColor = Color.White;
            BorderColor = Device.RuntimePlatform == Device.Android ? Color.White : Color.Transparent;
        }
    }
}
