using System.IO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Effects;


using LantaTix.Base.Validations;
using Markdig;
using LantaTix.Core.Resources;
using LantaTix.Core.Helper;
using LantaTix.Core.UserControls.Common;


namespace LantaTix.Core.UserControls
{
    public partial class CustomValidatableEntryWithTitle : CustomViewWithTitle
	{


        public CustomValidatableEntryWithTitle()
		{
            // Builds the XAML tree, where the entry binds to ValidationValue's Value.
            InitializeComponent();
		}


		public ValidatableObject<string> ValidationValue
		{
			get { return (ValidatableObject<string>)GetValue(ValidationValueProperty); }
			set
			{
				SetValue(ValidationValueProperty, value);
			}
		}

		/// <summary>
		/// The default ValidatableObject is created once and shared by every instance that never
		/// sets this property, so those instances edit the same Value.
		/// </summary>
		public static readonly BindableProperty ValidationValueProperty = BindableProperty.Create("ValidationValue",
			  typeof(ValidatableObject<string>),
			  typeof(CustomValidatableEntryWithTitle),
			  new ValidatableObject<string>(null), BindingMode.TwoWay);

    }



}
