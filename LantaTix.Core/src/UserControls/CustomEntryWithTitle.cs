/*
 * Titled entry control that exposes its text and keyboard as bindable properties beside the
 * inherited Title. Both are registered without a binding mode, so they bind one-way by default,
 * and a two-way link to a view model needs Mode=TwoWay on the binding.
 */
using System.Reactive;
using System.Reactive.Linq;
using LantaTix.Core.Extensions;
using LantaTix.Core.UserControls.Common;
using LantaTix.Core.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    public partial class CustomEntryWithTitle : CustomViewWithTitle
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEntryWithTitle), default(string));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Defaults to null, because Keyboard is a reference type.
        /// </summary>
        public static readonly BindableProperty EntryKeyboardProperty =
            BindableProperty.Create(nameof(EntryKeyboard), typeof(Keyboard), typeof(CustomEntryWithTitle), default(Keyboard));

        public Keyboard EntryKeyboard
        {
            get { return (Keyboard)GetValue(EntryKeyboardProperty); }
            set { SetValue(EntryKeyboardProperty, value); }
        }
    }
}
