/*
 * Code-behind that builds its list row templates in code: a tap toggles a collapsible options
 * section, group headers bind to GroupTitle, tags render as shadowed chips with a close icon, and
 * linked work items render as rows with an icon, an id and title line, and a remove button.
 * Commands inside the templates bind to the BindingContext of a page-level element rather than to
 * the row's own item, and each row passes its item through the "." binding as the command
 * parameter. Colours, styles and fonts are looked up in the page's resources first and then in the
 * application's.
 */
using System;
using LantaTix.Core.Controls;
using LantaTix.Core.Effects;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    public partial class NewWorkItemPageView : ContentPage
    {
        public NewWorkItemPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Flips visibility on each tap, so two taps return the section to its starting state.
        /// </summary>
        void ShowMoreOptionsTapped(object sender, EventArgs e)
        {
            moreOptionsSection.IsVisible = !moreOptionsSection.IsVisible;
        }

        /// <summary>
        /// Each read of this property creates a new DataTemplate, and the factory runs once per
        /// header cell, binding the label to the group's GroupTitle.
        /// </summary>
        public DataTemplate GroupHeaderTemplate => new DataTemplate(() =>
        {
            var groupLabel = new Label
            {
                FontSize = 18,
                Padding = new Thickness(16, 16, 16, 12),
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Device.RuntimePlatform == Device.iOS ? Color.White : Color.Default
            };
            groupLabel.SetBinding(Label.TextProperty, "GroupTitle");

            return new ViewCell { View = groupLabel };
        });

        /// <summary>
        /// Builds one chip per tag; the label binds to the tag item itself through ".".
        /// </summary>
        public DataTemplate TagTemplate => new DataTemplate(() =>
        {
            var tagLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center
            };
            tagLabel.SetBinding(Label.TextProperty, ".");

            var deleteTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The command comes from the BindingContext of the element referenced by View, not
            // from the tag, so every chip shares one DeleteTagCommand and tells it apart only
            // through the parameter set next.
            deleteTap.SetBinding(
                TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.DeleteTagCommand", source: View));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var closeImage = new TintableImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Source = "ic_close",
                TintColor = GetPrimaryColor()
            };
            closeImage.GestureRecognizers.Add(deleteTap);

            return new CustomFrameWithShadow
            {
                Padding = new Thickness(0),
                Content = new StackLayout
                {
                    Padding = new Thickness(4, 2),
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        tagLabel,
                        closeImage
                    }
                }
            };
        });

        /// <summary>
        /// Checks the page's own resources first, then the application's; the cast fails if the
        /// stored value is not a Color.
        /// </summary>
        private Color GetPrimaryColor()
        {
            if (Resources != null && Resources.TryGetValue("PrimaryColor", out var color))
            {
                return (Color)color;
            }

            return (Color)Application.Current.Resources["PrimaryColor"];
        }

        /// <summary>
        /// The row template for the links list; each read builds a new DataTemplate instance.
        /// </summary>
        public DataTemplate LinkTemplate => new DataTemplate(CreateLinkedWorkItemCell);

        /// <summary>
        /// Lays out three columns: a 32-unit icon column, a star-sized title column that takes the
        /// remaining width, and a 40-unit column for the remove button.
        /// </summary>
        private ViewCell CreateLinkedWorkItemCell()
        {
            // Looked up by name so the row's commands can bind to that element's BindingContext
            // instead of the row's linked item.
            var view = FindByName("View");

            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = 32 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 40 }
                },
                ColumnSpacing = 0,
                Padding = new Thickness(15, 5)
            };
            // Tapping anywhere on the row sends the row's own item to LinkTappedCommand through
            // the TappedEffect attached properties.
            grid.SetBinding(TappedEffect.TappedCommandProperty, new Binding("BindingContext.LinkTappedCommand", source: view));
            grid.SetBinding(TappedEffect.TappedCommandParameterProperty, new Binding("."));

            var icon = new SvgCachedImage
            {
                DownsampleToViewSize = true,
                WidthRequest = 30,
                HeightRequest = 30
            };
            icon.SetBinding(CachedImage.SourceProperty, new Binding("LinkedWorkItem.IconSource"));
            grid.Children.Add(icon);

            var title = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)FindResource("LightPrimaryTitle"),
                FontFamily = (OnPlatform<string>)FindResource("RegularFont"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(title, 1);

            var idSpan = new Span
            {
                TextColor = (Color)FindResource("TextSecondaryColor")
            };
            // The id and title are separate spans so the id can use the secondary text colour; for
            // example, Id 42 and title "Fix login" display as "42  Fix login", where the two
            // spaces come from the title span's format string.
            idSpan.SetBinding(Span.TextProperty, new Binding("LinkedWorkItem.Id", stringFormat: "{0}"));

            var titleSpan = new Span();
            titleSpan.SetBinding(Span.TextProperty, new Binding("LinkedWorkItem.Title.Value", stringFormat: "  {0}"));

            var formattedText = new FormattedString();
            formattedText.Spans.Add(idSpan);
            formattedText.Spans.Add(titleSpan);
            title.FormattedText = formattedText;
            grid.Children.Add(title);

            var removeIcon = new TintableImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                Source = "ic_close",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            // The tint is set to black here, while the tag chips use the primary colour.
            removeIcon.SetValue(TintableImage.TintColorProperty, Color.Black);

            var removeButton = new ContentView();
            Grid.SetColumn(removeButton, 2);
            // The remove button has its own TappedEffect command, separate from the row's tap
            // command, and passes the same row item to RemoveLinkCommand.
            removeButton.SetBinding(TappedEffect.TappedCommandProperty, new Binding("BindingContext.RemoveLinkCommand", source: view));
            removeButton.SetBinding(TappedEffect.TappedCommandParameterProperty, new Binding("."));
            removeButton.Content = removeIcon;
            grid.Children.Add(removeButton);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Uses the same two-level lookup as GetPrimaryColor but returns an untyped value for the
        /// caller to cast; when the page has no matching key, the application dictionary's indexer
        /// is the only fallback.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
