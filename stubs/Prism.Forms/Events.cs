// Stand-in for Prism.Forms: the event aggregator (IEventAggregator, PubSubEvent<T>, ThreadOption).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// One event instance per event type, shared by publishers and subscribers.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e))
                    _events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }

    public abstract class EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>
        /// Unless keepSubscriberReferenceAlive is set, the action's target is held weakly and the
        /// subscription ends when the subscriber is collected.
        /// </summary>
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread,
            bool keepSubscriberReferenceAlive = false, Predicate<TPayload> filter = null)
        {
            // Subscribe returns nothing in this stub, while Prism's returns a SubscriptionToken
            // that can later be passed to Unsubscribe.
            var subscription = new Subscription
            {
                Method = action.GetMethodInfo(),
                Strong = keepSubscriberReferenceAlive || action.Target == null ? action : null,
                Target = action.Target == null ? null : new WeakReference(action.Target),
                ThreadOption = threadOption,
                Filter = filter
            };
            lock (_subscriptions)
                _subscriptions.Add(subscription);
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Method == action.GetMethodInfo() && s.Target?.Target == action.Target);
        }

        public void Publish(TPayload payload)
        {
            Subscription[] subscriptions;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.GetAction() == null);
                subscriptions = _subscriptions.ToArray();
            }

            foreach (var s in subscriptions.Where(s => s.Filter == null || s.Filter(payload)))
            {
                var action = s.GetAction();
                if (action == null)
                    continue;
                switch (s.ThreadOption)
                {
                    case ThreadOption.UIThread:
                        // UIThread delivery goes through Device.BeginInvokeOnMainThread in this
                        // stub, while Prism posts to the SynchronizationContext captured when its
                        // aggregator was created.
                        Device.BeginInvokeOnMainThread(() => action(payload));
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        private class Subscription
        {
            public MethodInfo Method;
            public Action<TPayload> Strong;
            public WeakReference Target;
            public ThreadOption ThreadOption;
            public Predicate<TPayload> Filter;

            public Action<TPayload> GetAction()
            {
                if (Strong != null)
                    return Strong;
                var target = Target.Target;
                return target == null
                    ? null
                    : (Action<TPayload>)Method.CreateDelegate(typeof(Action<TPayload>), target);
            }
        }
    }
}
