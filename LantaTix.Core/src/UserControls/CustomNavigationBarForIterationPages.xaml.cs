/*
 * A navigation-bar control built on a Grid, with its layout loaded from compiled XAML. It exposes
 * bindable properties for a title, an iteration model, left and right image sources and commands,
 * and a left-button flag. Pages can set these directly or by data binding. Each CLR property only
 * reads and writes its BindableProperty, so bound and directly assigned values share one store.
 */
using LantaTix.Base.Models.UiModels;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNavigationBarForIterationPages : Grid
    {
        /// <summary>
        /// Defaults to null, so the title is empty until a page supplies one.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
             BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomNavigationBarForIterationPages), default(string));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Reference-type default, so Iteration is null until bound.
        /// </summary>
        public static readonly BindableProperty IterationProperty =
            BindableProperty.Create(nameof(Iteration), typeof(IterationUiModel), typeof(CustomNavigationBarForIterationPages), default(IterationUiModel));

        public IterationUiModel Iteration
        {
            get => (IterationUiModel)GetValue(IterationProperty);
            set => SetValue(IterationProperty, value);
        }


        /// <summary>
        /// Unlike the right image, the left image source falls back to "ic_back" when no value is
        /// set.
        /// </summary>
        public static readonly BindableProperty LeftImageSourceProperty =
         BindableProperty.Create(nameof(LeftImageSource), typeof(string), typeof(CustomNavigationBarForIterationPages), defaultValue: "ic_back");

        /// <summary>
        /// No default value is given, so RightImageSource stays null unless a page sets it.
        /// </summary>
        public static readonly BindableProperty RightImageSourceProperty =
            BindableProperty.Create(nameof(RightImageSource), typeof(string), typeof(CustomNavigationBarForIterationPages));

        public string RightImageSource
        {
            get => (string)GetValue(RightImageSourceProperty);
            set => SetValue(RightImageSourceProperty, value);
        }


        public string LeftImageSource
        {
            get => (string)GetValue(LeftImageSourceProperty);
            set => SetValue(LeftImageSourceProperty, value);
        }


        /// <summary>
        /// Both command properties start as null until a page supplies a command.
        /// </summary>
        public static readonly BindableProperty LeftButtonCommandProperty =
        BindableProperty.Create(nameof(LeftButtonCommand), typeof(ICommand), typeof(CustomNavigationBarForIterationPages));

        public static readonly BindableProperty RightImageButtonCommandProperty =
            BindableProperty.Create(nameof(RightImageButtonCommand), typeof(ICommand), typeof(CustomNavigationBarForIterationPages));

        /// <summary>
        /// With no explicit default, the bool starts as false, so a page must set it to true
        /// explicitly.
        /// </summary>
        public static readonly BindableProperty HasLeftButtonProperty =
        BindableProperty.Create(nameof(HasLeftButton), typeof(bool), typeof(CustomNavigationBarForIterationPages));

        public ICommand LeftButtonCommand
        {
            get => (ICommand)GetValue(LeftButtonCommandProperty);
            set => SetValue(LeftButtonCommandProperty, value);
        }

        public ICommand RightImageButtonCommand
        {
            get => (ICommand)GetValue(RightImageButtonCommandProperty);
            set => SetValue(RightImageButtonCommandProperty, value);
        }

        public bool HasLeftButton
        {
            get => (bool)GetValue(HasLeftButtonProperty);
            set => SetValue(HasLeftButtonProperty, value);
        }

        public CustomNavigationBarForIterationPages()
        {
            // Builds the XAML-defined children, so named elements exist only after this call.
            InitializeComponent();
        }


    }
}
