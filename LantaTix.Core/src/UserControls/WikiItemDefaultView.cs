/*
 * A Grid-based view built from compiled XAML that exposes one bindable WikiItem model, which
 * callers set directly or bind.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WikiItemDefaultView : Grid
    {
        /// <summary>
        /// The default is null and the mode is one-way, so values flow from a binding source into
        /// the view, not back.
        /// </summary>
        public static readonly BindableProperty WikiItemProperty =
            BindableProperty.Create( nameof(WikiItem), typeof(WikiItemUiModel), typeof( WikiItemDefaultView ), null, BindingMode.OneWay );

        public WikiItemUiModel WikiItem
        {
            get => (WikiItemUiModel)GetValue( WikiItemProperty );
            set => SetValue( WikiItemProperty, value );
        }

        public WikiItemDefaultView()
        {
            // Builds the child elements from the compiled XAML.
            InitializeComponent();
        }
    }
}
