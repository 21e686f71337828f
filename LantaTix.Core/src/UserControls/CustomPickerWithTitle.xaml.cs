/*
 * A titled picker control that exposes bindable properties for its items, selection, display text
 * formatting and a command. The constructor loads the XAML, resolves the Prism event aggregator
 * and subscribes to MessageSentEvent, so the inner picker named borderlessPicker loses focus
 * whenever an OpenMenu message is published. OnPropertyChanged copies changes to the display path,
 * converter and converter parameter onto the picker's ItemDisplayBinding, so these three
 * properties only take effect if that binding already exists as a Binding.
 */
using System;
using System.Collections;
using LantaTix.Base.Events;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels.EventModels;
using LantaTix.Core.UserControls.Common;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomPickerWithTitle : CustomViewWithTitle
    {
        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Holds the event instance fetched in the constructor and backs the MessageSentEvent
        /// property.
        /// </summary>
        private MessageSentEvent _messageSentEvent;

        #endregion

        #region Bindable Properties

        /// <summary>
        /// The list the inner picker shows. Bindings to ItemsSource on this type use this property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            propertyName: nameof(ItemsSource),
            returnType: typeof(IList),
            declaringType: typeof(CustomPickerWithTitle),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Defaults to TwoWay like every bindable property here, so values set on this control are
        /// written back to a bound source.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            propertyName: nameof(SelectedItem),
            returnType: typeof(object),
            declaringType: typeof(CustomPickerWithTitle),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public static readonly BindableProperty DisplayedTextConverterProperty = BindableProperty.Create(
            propertyName: nameof(DisplayedTextConverter),
            returnType: typeof(IValueConverter),
            declaringType: typeof(CustomPickerWithTitle),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public IValueConverter DisplayedTextConverter
        {
            get => (IValueConverter)GetValue(DisplayedTextConverterProperty);
            set => SetValue(DisplayedTextConverterProperty, value);
        }

        public static readonly BindableProperty DisplayedTextConverterParameterProperty = BindableProperty.Create(
            propertyName: nameof(DisplayedTextConverterParameter),
            returnType: typeof(object),
            declaringType: typeof(CustomPickerWithTitle),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public object DisplayedTextConverterParameter
        {
            get => GetValue(DisplayedTextConverterParameterProperty);
            set => SetValue(DisplayedTextConverterParameterProperty, value);
        }

        public static readonly BindableProperty SelectItemCommandProperty = BindableProperty.Create(
            propertyName: nameof(SelectItemCommand),
            returnType: typeof(System.Windows.Input.ICommand),
            declaringType: typeof(CustomPickerWithTitle),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public System.Windows.Input.ICommand SelectItemCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(SelectItemCommandProperty);
            set => SetValue(SelectItemCommandProperty, value);
        }

        /// <summary>
        /// A plain CLR property, not bindable. Assigning a new event later does not move the
        /// subscription, which stays on the instance obtained in the constructor.
        /// </summary>
        public MessageSentEvent MessageSentEvent
        {
            get => _messageSentEvent;
            set => _messageSentEvent = value;
        }

        public static readonly BindableProperty CustomDisplayedTextBindingPathProperty = BindableProperty.Create(
            propertyName: nameof(CustomDisplayedTextBindingPath),
            returnType: typeof(string),
            declaringType: typeof(CustomPickerWithTitle),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public string CustomDisplayedTextBindingPath
        {
            get => (string)GetValue(CustomDisplayedTextBindingPathProperty);
            set => SetValue(CustomDisplayedTextBindingPathProperty, value);
        }

        #endregion

        public CustomPickerWithTitle()
        {
            InitializeComponent();

            // Reads the container from PrismApplicationBase.Current, so the control can only be
            // constructed once the Prism application has been created.
            var container = PrismApplicationBase.Current.Container;
            _eventAggregator = container.Resolve<IEventAggregator>();
            MessageSentEvent = _eventAggregator.GetEvent<MessageSentEvent>();
            // The filter lets through only messages whose Message equals ConstantHelper.OpenMenu.
            // With PublisherThread, the handler runs on whichever thread publishes. Passing false
            // for keepSubscriberReferenceAlive keeps the handler weakly referenced, so the
            // subscription does not keep the control alive.
            MessageSentEvent.Subscribe(OnMessageReceived, ThreadOption.PublisherThread, false, model => model.Message == ConstantHelper.OpenMenu);
        }

        /// <summary>
        /// Ignores the message contents, since the subscription filter has already limited calls to
        /// OpenMenu messages.
        /// </summary>
        void OnMessageReceived(MessageModel obj)
        {
            borderlessPicker.Unfocus();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Stops when borderlessPicker is still null or its ItemDisplayBinding is not a
            // Binding. A change raised at that point is dropped and is not replayed later.
            if (!(borderlessPicker?.ItemDisplayBinding is Binding binding))
            {
                return;
            }

            // For example, setting CustomDisplayedTextBindingPath to "Name" makes each item
            // display its Name value instead of the path set in XAML.
            if (propertyName == CustomDisplayedTextBindingPathProperty.PropertyName)
                binding.Path = CustomDisplayedTextBindingPath;

            if (propertyName == DisplayedTextConverterProperty.PropertyName)
                binding.Converter = DisplayedTextConverter;

            if (propertyName == DisplayedTextConverterParameterProperty.PropertyName)
                binding.ConverterParameter = DisplayedTextConverterParameter;

            // This runs for every property name that passes the guard, so the same binding object
            // is reassigned even when none of the three properties above changed.
            borderlessPicker.ItemDisplayBinding = binding;
        }
    }
}
