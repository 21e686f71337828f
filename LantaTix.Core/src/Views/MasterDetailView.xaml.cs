/*
 * Shows the app's master-detail menu page and opens its flyout only when a MessageSentEvent
 * carrying the OpenMenu message is published, with swipe gestures disabled.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailView : MasterDetailPage
    {
        #region -------------- Class initialization ----------------
        private LantaTix.Core.UserControls.SelectableViewWithLeftImage _lastSelectedResultOption = null;
        private IEventAggregator _eventAggregator;
        private LantaTix.Base.Events.MessageSentEvent _messageSentEvent;
        public Base.Events.MessageSentEvent MessageSentEvent { get => _messageSentEvent; set => _messageSentEvent = value; }

        public MasterDetailView()
        {
            InitializeComponent();

            // The aggregator is resolved from the running Prism application's container instead of
            // being passed in through the constructor.
            IContainerProvider containerProvider = Prism.PrismApplicationBase.Current.Container;
            this._eventAggregator = containerProvider.Resolve<IEventAggregator>();
            MessageSentEvent = _eventAggregator.GetEvent<Base.Events.MessageSentEvent>();
            // The filter lets only OpenMenu messages through, and false keeps a weak reference, so
            // this subscription alone does not keep the page alive.
            MessageSentEvent.Subscribe(OnMessageReceived, ThreadOption.PublisherThread, false, model => model.Message == Base.Helpers.ConstantHelper.OpenMenu);

            IsGestureEnabled = false;
            // Each time the flyout opens or closes, Picker is unfocused.
            IsPresentedChanged += async (sender, args) => Picker.Unfocus();
        }
        #endregion


        #region -------------- Implementaions ----------------

        private void OnMessageReceived(Base.Models.UiModels.EventModels.MessageModel obj)
        {
            // Only the filter reads the message; this handler just presents the master pane.
            this.IsPresented = true;
        }

        #endregion
    }
}
