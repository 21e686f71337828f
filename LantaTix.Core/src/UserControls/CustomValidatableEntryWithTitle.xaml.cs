using System.IO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using LantaTix.Base.Validations;
using Markdig;
using LantaTix.Core.Resources;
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
		/// Null until bound: the work item's numeric fields and title are ValidatableObjects, and
		/// the entry edits their Value.
		/// </summary>
		public static readonly BindableProperty ValidationValueProperty = BindableProperty.Create("ValidationValue",
			  typeof(ValidatableObject<string>),
			  typeof(CustomValidatableEntryWithTitle),
			  null, BindingMode.TwoWay);

    }



}
