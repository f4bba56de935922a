/*
 * Stand-in for Prism 5 (Microsoft.Practices.Prism.PubSubEvents), which is not served: the event
 * aggregator and PubSubEvent<T>. UIThread subscribers are posted to the SynchronizationContext
 * captured when the aggregator was made, or called directly when there is none (tests).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Practices.Prism.PubSubEvents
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

    public abstract class EventBase
    {
        public SynchronizationContext SynchronizationContext { get; set; }
    }

    public class SubscriptionToken
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Tuple<SubscriptionToken, Action<TPayload>, ThreadOption>> subscriptions =
            new List<Tuple<SubscriptionToken, Action<TPayload>, ThreadOption>>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        /// <summary>
        /// keepSubscriberReferenceAlive is ignored and the action is always held strongly, unlike
        /// Prism 5, which keeps only a weak reference when it is false; UIThread is also accepted
        /// with no captured context, where Prism 5 throws InvalidOperationException.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            var token = new SubscriptionToken();
            lock (subscriptions)
                subscriptions.Add(Tuple.Create(token, action, threadOption));
            return token;
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            // Every subscription of this action is removed, unlike Prism 5, which removes only the
            // first match.
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.Item2 == subscriber);
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.Item1 == token);
        }

        public void Publish(TPayload payload)
        {
            List<Tuple<SubscriptionToken, Action<TPayload>, ThreadOption>> current;
            lock (subscriptions)
                current = subscriptions.ToList();
            foreach (var subscription in current)
            {
                var action = subscription.Item2;
                switch (subscription.Item3)
                {
                    case ThreadOption.UIThread:
                        var context = SynchronizationContext;
                        if (context != null)
                            context.Post(o => action((TPayload)o), payload);
                        else
                            action(payload);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Factory.StartNew(() => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext syncContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                EventBase existing;
                if (!events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType { SynchronizationContext = syncContext };
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
