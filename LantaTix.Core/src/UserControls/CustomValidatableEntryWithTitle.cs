/*
 * Titled entry variant with Text and EntryKeyboard bindable properties, registered with this type
 * as owner so they stay distinct from the plain entry control's properties. Both default to null
 * and bind one-way unless a binding asks for TwoWay.
 */
using LantaTix.Core.Extensions;
using LantaTix.Core.UserControls.Common;
using LantaTix.Core.ViewModels;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    public partial class CustomValidatableEntryWithTitle : CustomViewWithTitle
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomValidatableEntryWithTitle), default(string));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Null by default, so no keyboard is set unless the consumer supplies one.
        /// </summary>
        public static readonly BindableProperty EntryKeyboardProperty =
            BindableProperty.Create(nameof(EntryKeyboard), typeof(Keyboard), typeof(CustomValidatableEntryWithTitle), default(Keyboard));

        public Keyboard EntryKeyboard
        {
            get { return (Keyboard)GetValue(EntryKeyboardProperty); }
            set { SetValue(EntryKeyboardProperty, value); }
        }
    }
}
