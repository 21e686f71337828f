/*
 * Defines the code-behind for a XAML control that exposes a team-member collection and a selected
 * member as bindable properties, so a page can bind both through the Xamarin.Forms property
 * system, with the constructor loading the compiled XAML layout.
 */
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.UiModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomMemberPickerWithTitle
    {
        /// <summary>
        /// The default collection is created once, when the class loads, so every instance without
        /// its own bound list shares that one collection.
        /// </summary>
        public static readonly BindableProperty MembersListProperty =
            BindableProperty.Create(nameof(MembersList), typeof(ObservableRangeCollection<TeamMemberModel>), typeof(CustomMemberPickerWithTitle),
                new ObservableRangeCollection<TeamMemberModel>());

        public ObservableRangeCollection<TeamMemberModel> MembersList
        {
            get => (ObservableRangeCollection<TeamMemberModel>)GetValue(MembersListProperty);
            set => SetValue(MembersListProperty, value);
        }

        public static readonly BindableProperty SelectedMemberProperty =
            BindableProperty.Create(nameof(SelectedMember), typeof(TeamMemberModel), typeof(CustomMemberPickerWithTitle));

        /// <summary>
        /// No default value or binding mode is passed, so this reads null until set, and bindings
        /// use the OneWay default.
        /// </summary>
        public TeamMemberModel SelectedMember
        {
            get => (TeamMemberModel)GetValue(SelectedMemberProperty);
            set => SetValue(SelectedMemberProperty, value);
        }

        public CustomMemberPickerWithTitle()
        {
            // Builds the XAML-declared elements; they exist only after this call.
            InitializeComponent();
        }
    }
}
