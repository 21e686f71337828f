using System.Collections;
using System.Reactive.Linq;
using LantaTix.Core.UserControls.Common;
using LantaTix.Core.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    public partial class CustomPickerWithTitle : CustomViewWithTitle
    {
        /// <summary>
        /// The handler runs only when a different list is assigned; adding or removing items in the
        /// same list does not trigger it.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CustomPickerWithTitle), propertyChanged: OnItemsSourcePropertyChanged);

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Default mode is OneWay, so picks reach the source only with Mode=TwoWay.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CustomPickerWithTitle));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
    }
}
