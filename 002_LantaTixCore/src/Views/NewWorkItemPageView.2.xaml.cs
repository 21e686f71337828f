using LantaTix.Core.Controls;
using Xamarin.Forms;

namespace LantaTix.Core.Views
{
    public partial class NewWorkItemPageView : ContentPage
    {
        public NewWorkItemPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each read of this property builds a new DataTemplate instance.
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
            // The tag's own binding context is the tag value, so the command is looked up on
            // View's BindingContext instead.
            deleteTap.SetBinding(
                TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.DeleteTagCommand", source: View));
            // Passes the tapped tag itself, so the command knows which tag to remove.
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
            // Only the close icon removes the tag; tapping the label does nothing.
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

        private Color GetPrimaryColor()
        {
            // Page resources take precedence over application resources. If neither holds the key,
            // the indexer throws, and a non-Color value fails the cast.
            if (Resources != null && Resources.TryGetValue("PrimaryColor", out var color))
            {
                return (Color)color;
            }

            return (Color)Application.Current.Resources["PrimaryColor"];
        }
    }
}
