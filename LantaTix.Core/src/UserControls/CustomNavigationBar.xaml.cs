/*
 * A reusable navigation bar built on a Grid whose child elements come from its compiled XAML. It
 * exposes a title, left and right image sources, commands for the left and right buttons, and a
 * flag for the left button, all as bindable properties so pages can set them through XAML or data
 * binding. Each property is one-way, so values flow from the binding source into the control and
 * never back.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNavigationBar : Grid
    {
        #region BOUNDS
        /// <summary>
        /// Defaults to null, so the bar has no title until one is set or bound.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomNavigationBar), default(string), BindingMode.OneWay, null);
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Unlike the other properties, this one has a non-empty default, "ic_back", which applies
        /// whenever no left image is given.
        /// </summary>
        public static readonly BindableProperty LeftImageSourceProperty = BindableProperty.Create(nameof(LeftImageSource), typeof(string),typeof(CustomNavigationBar), "ic_back", BindingMode.OneWay, null);
        /// <summary>
        /// Reads the static field declared below; static fields are set before any instance exists,
        /// so the declaration order is harmless.
        /// </summary>
        public string RightImageSource
        {
            get { return (string)GetValue(RightImageSourceProperty); }
            set { SetValue(RightImageSourceProperty, value); }
        }

        public static readonly BindableProperty RightImageSourceProperty = BindableProperty.Create(nameof(RightImageSource), typeof(string), typeof(CustomNavigationBar), default(string),   BindingMode.OneWay, null);
        public string LeftImageSource
        {
            get { return (string)GetValue(LeftImageSourceProperty); }
            set { SetValue(LeftImageSourceProperty, value); }
        }

        /// <summary>
        /// Defaults to null, so there is no left command unless one is bound.
        /// </summary>
        public static readonly BindableProperty LeftButtonCommandProperty = BindableProperty.Create(nameof(LeftButtonCommand), typeof(ICommand), typeof(CustomNavigationBar), default(ICommand), BindingMode.OneWay,  null);
        public ICommand LeftButtonCommand
        {
            get { return (ICommand)GetValue(LeftButtonCommandProperty); }
            set { SetValue(LeftButtonCommandProperty, value); }
        }

        public static readonly BindableProperty RightImageButtonCommandProperty = BindableProperty.Create(nameof(RightImageButtonCommand), typeof(ICommand), typeof(CustomNavigationBar), default(ICommand), BindingMode.OneWay,  null);
        public ICommand RightImageButtonCommand
        {
            get { return (ICommand)GetValue(RightImageButtonCommandProperty); }
            set { SetValue(RightImageButtonCommandProperty, value); }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty HasLeftButtonProperty = BindableProperty.Create(nameof(HasLeftButton), typeof(bool), typeof(CustomNavigationBar), default(bool), BindingMode.OneWay,  null);
        public bool HasLeftButton
        {
            get { return (bool)GetValue(HasLeftButtonProperty); }
            set { SetValue(HasLeftButtonProperty, value); }
        }
        #endregion
        public CustomNavigationBar()
        {
            // Builds the compiled XAML children; code that touches those elements must run after
            // this call.
            InitializeComponent();
        }

        private void SetSafeAreaOnContentContainer()
        {
            bool isIos = (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS  );
        }
    }
}
