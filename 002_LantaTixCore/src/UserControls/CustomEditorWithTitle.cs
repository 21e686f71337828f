using System.Reactive.Linq;
using LantaTix.Core.UserControls.Common;
using LantaTix.Core.ViewModels;
using FFImageLoading.Svg.Forms;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    public class CustomEditorWithTitle : CustomViewWithTitle
    {
        /// <summary>
        /// Default mode is OneWayToSource, so an unqualified binding only writes edits back to the
        /// source. It has no CLR wrapper; XAML reaches it through this field.
        /// </summary>
        public static readonly BindableProperty TextValueProperty = BindableProperty.Create("TextValue", typeof(string), typeof(CustomEditorWithTitle), null, BindingMode.OneWayToSource);

        /// <summary>
        /// Separate from TextValue; setting Text does not feed TextValue.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEditorWithTitle), default(string));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty EditorKeyboardProperty =
            BindableProperty.Create(nameof(EditorKeyboard), typeof(Keyboard), typeof(CustomEditorWithTitle), default(Keyboard));

        public Keyboard EditorKeyboard
        {
            get { return (Keyboard)GetValue(EditorKeyboardProperty); }
            set { SetValue(EditorKeyboardProperty, value); }
        }
    }
}
