// Stand-in for MvvmCross 3's Messenger plugin (Cirrious.MvvmCross.Plugins.Messenger): a hub that
// holds its subscriptions weakly; the token handed to the subscriber keeps a subscription alive.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cirrious.MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }

    /// <summary>
    /// In this stub the token is not disposable and the hub has no Unsubscribe, so a subscription
    /// ends only when its token is collected; MvvmCross's token unsubscribes when it is disposed.
    /// </summary>
    public sealed class MvxSubscriptionToken
    {
        internal MvxSubscriptionToken(Type messageType, Action<object> deliver)
        {
            MessageType = messageType;
            Deliver = deliver;
        }

        internal Type MessageType { get; private set; }
        internal Action<object> Deliver { get; private set; }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly List<WeakReference> _subscriptions = new List<WeakReference>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            var token = new MvxSubscriptionToken(typeof(TMessage), message => deliveryAction((TMessage)message));
            lock (_subscriptions)
                _subscriptions.Add(new WeakReference(token));
            return token;
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<MvxSubscriptionToken> alive;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => !s.IsAlive);
                alive = _subscriptions.Select(s => s.Target as MvxSubscriptionToken)
                    .Where(t => t != null && t.MessageType.IsAssignableFrom(message.GetType())).ToList();
            }
            foreach (var token in alive)
                token.Deliver(message);
        }
    }
}
