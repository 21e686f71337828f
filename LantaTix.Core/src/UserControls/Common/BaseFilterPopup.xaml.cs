/*
 * Exposes bindable properties for a filter popup: a command for applying filters, a view holding
 * the filter fields, and a refreshing flag. When FiltersContentView changes, a static callback
 * copies the new view into the FiltersContent element declared in the XAML part.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseFilterPopup
    {
        public static readonly BindableProperty ApplyCommandProperty = BindableProperty.Create(nameof(ApplyCommand), typeof(ICommand), typeof(BaseFilterPopup));
        public ICommand ApplyCommand
        {
            get => (ICommand)GetValue(ApplyCommandProperty);
            set => SetValue(ApplyCommandProperty, value);
        }

        /// <summary>
        /// Defaults to null in one-way mode, with FiltersContentPropertyChanged registered as the
        /// change callback.
        /// </summary>
        public static readonly BindableProperty FiltersContentViewProperty = BindableProperty.Create(nameof(FiltersContentView), typeof(View), typeof(BaseFilterPopup), null, BindingMode.OneWay, null, FiltersContentPropertyChanged);
        public View FiltersContentView
        {
            get => (View)GetValue(FiltersContentViewProperty);
            set => SetValue(FiltersContentViewProperty, value);
        }

        public static readonly BindableProperty FieldsRefreshingProperty = BindableProperty.Create(nameof(FieldsRefreshing), typeof(bool), typeof(BaseFilterPopup));
        public bool FieldsRefreshing
        {
            get => (bool)GetValue(FieldsRefreshingProperty);
            set => SetValue(FieldsRefreshingProperty, value);
        }

        public BaseFilterPopup()
        {
            // Builds the XAML tree, including FiltersContent, which the property callback writes
            // into.
            InitializeComponent();
        }

        public static void FiltersContentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The type check ignores other bindables, and the object comparison is by reference,
            // so assigning the same view instance again leaves the content alone.
            if (bindable is BaseFilterPopup popup && oldValue != newValue)
            {
                if (newValue is View view)
                {
                    popup.FiltersContent.Content = view;
                }
                else
                {
                    // A null value clears the previously shown fields.
                    popup.FiltersContent.Content = null;
                }
            }
        }
    }
}
