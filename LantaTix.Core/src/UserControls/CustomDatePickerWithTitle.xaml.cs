/*
 * A titled date picker whose inner picker's selection is exposed as a two-way bindable Date.
 * Picking a date writes Date, and setting Date to DateTime.MinValue moves the picker to the
 * current time.
 */
using System;
using LantaTix.Core.UserControls.Common;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    public partial class CustomDatePickerWithTitle : CustomViewWithTitle
    {
        /// <summary>
        /// The DateTime.Now default is evaluated once, when the class is initialized, not per
        /// instance.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(CustomDatePickerWithTitle), DateTime.Now,
                BindingMode.TwoWay, propertyChanged: DatePropertyChanged);


        public DateTime Date
        {
            get => (DateTime) GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public CustomDatePickerWithTitle()
        {
            InitializeComponent();
            // Each picker selection goes through the bindable property, so bound sources receive
            // it.
            picker.DateSelected += (sender, args) => Date = args.NewDate;
        }

        public static void DatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CustomDatePickerWithTitle customDatePicker)
            {
                // Only a MinValue date is acted on. Other dates are not pushed back to the picker
                // here.
                if (oldValue != newValue)
                    if (newValue is DateTime newDate)
                        if (newDate == DateTime.MinValue)
                            customDatePicker.picker.Date = DateTime.Now;
            }
        }
    }
}
