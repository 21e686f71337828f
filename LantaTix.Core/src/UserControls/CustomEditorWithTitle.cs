/*
 * Titled editor control that adds editor-specific bindable properties to the inherited Title.
 * TextValue binds two-way, while Text and EditorKeyboard keep the default one-way mode, so only
 * TextValue carries edits back to a view model when the binding sets no Mode of its own.
 */
using System.Reactive.Linq;
using LantaTix.Core.UserControls.Common;
using LantaTix.Core.ViewModels;
using FFImageLoading.Svg.Forms;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    public partial class CustomEditorWithTitle : CustomViewWithTitle
    {
        /// <summary>
        /// Two-way by default, so the editor shows the bound text and edits reach the source
        /// without an explicit binding Mode.
        /// </summary>
        public static readonly BindableProperty TextValueProperty = BindableProperty.Create("TextValue", typeof(string), typeof(CustomEditorWithTitle), null, BindingMode.TwoWay);

        public string TextValue
        {
            get => (string)GetValue(TextValueProperty);
            set => SetValue(TextValueProperty, value);
        }

        public CustomEditorWithTitle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Separate from TextValue and registered without a binding mode, so it gets the one-way
        /// default: changes made through this property do not reach a bound source.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEditorWithTitle), default(string));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// default(Keyboard) is null, so no keyboard is set here unless the consumer supplies one.
        /// </summary>
        public static readonly BindableProperty EditorKeyboardProperty =
            BindableProperty.Create(nameof(EditorKeyboard), typeof(Keyboard), typeof(CustomEditorWithTitle), default(Keyboard));

        public Keyboard EditorKeyboard
        {
            get { return (Keyboard)GetValue(EditorKeyboardProperty); }
            set { SetValue(EditorKeyboardProperty, value); }
        }
    }
}
