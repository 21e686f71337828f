using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Converters;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    /// <summary>
    /// Navigation bar that also shows the backlog level (category) the page is filtered by.
    /// </summary>
    public class CustomNavigationBarWithBacklogLevel : CustomNavigationBar
    {
        public static readonly BindableProperty BacklogLevelProperty =
            BindableProperty.Create(nameof(BacklogLevel), typeof(BoardFilterOptionsModel), typeof(CustomNavigationBarWithBacklogLevel));

        public BoardFilterOptionsModel BacklogLevel
        {
            get => (BoardFilterOptionsModel)GetValue(BacklogLevelProperty);
            set => SetValue(BacklogLevelProperty, value);
        }

        public CustomNavigationBarWithBacklogLevel()
        {
            var levelLabel = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };
            levelLabel.SetBinding(Label.TextProperty, new Binding("BacklogLevel.BacklogCategory", converter: new BacklogCategoryToStringConverter(), source: this));
            // Placed between the title and the right icon of the bar's row.
            ((StackLayout)Children[0]).Children.Insert(2, levelLabel);
        }
    }
}
