using System.Windows.Input;
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomSwitchWithTitleAndDescription : CustomViewWithTitle
    {
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(
            "Description",
            typeof(string),
            typeof(CustomSwitchWithTitleAndDescription),
            string.Empty,
            BindingMode.OneWay);
        /// <summary>
        /// Defaults to OneWay, so a flip made by tapping the switch is not written back to a bound
        /// source.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(
            "IsToggled",
            typeof(bool),
            typeof(CustomSwitchWithTitleAndDescription),
            false,
            BindingMode.OneWay);
        /// <summary>
        /// The same tap runs this command with no CommandParameter, after IsToggled has flipped.
        /// When it is null, the tap only flips IsToggled.
        /// </summary>
        public static readonly BindableProperty ToggledCommandProperty = BindableProperty.Create(
            "ToggledCommand",
            typeof(ICommand),
            typeof(CustomSwitchWithTitleAndDescription),
            null,
            BindingMode.OneWay);
        public ICommand ToggledCommand
        {
            get => (ICommand)GetValue(ToggledCommandProperty);
            set => SetValue(ToggledCommandProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public bool IsToggled
        {
            get => (bool)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }

        public CustomSwitchWithTitleAndDescription()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each tap of the switch or its texts. The XAML DataTriggers on IsToggled then move
        /// the knob right and recolour it and the border.
        /// </summary>
        void SwitchTapped(object sender, System.EventArgs e)
        {
            IsToggled = !IsToggled;
            ToggledCommand?.Execute(null);
        }
    }
}
