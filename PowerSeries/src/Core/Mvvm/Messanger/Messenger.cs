using System;
using System.Collections.Generic;
using System.Linq;

namespace PowerSeries.Core.Mvvm.Messanger
{
    /// <summary>
    /// Delivers messages to the receivers registered for the message's type.
    /// </summary>
    public class Messenger
    {
        private static readonly Messenger defaultMessenger = new Messenger();

        private readonly List<Registration> registrations = new List<Registration>();

        /// <summary>
        /// The messenger the program shares.
        /// </summary>
        public static Messenger Default
        {
            get { return defaultMessenger; }
        }

        /// <summary>
        /// Registers <paramref name="action"/> of <paramref name="recipient"/> for messages of type <typeparamref name="TMessage"/>.
        /// </summary>
        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (registrations)
            {
                registrations.Add(new Registration { Recipient = recipient, MessageType = typeof(TMessage), Action = action });
            }
        }

        /// <summary>
        /// Delivers <paramref name="message"/> to every receiver registered for its type.
        /// </summary>
        public void Send<TMessage>(TMessage message)
        {
            List<Registration> targets;
            lock (registrations)
            {
                targets = registrations.Where(r => r.MessageType == typeof(TMessage)).ToList();
            }
            foreach (Registration target in targets)
            {
                ((Action<TMessage>)target.Action)(message);
            }
        }

        private class Registration
        {
            public object Recipient;
            public Type MessageType;
            public Delegate Action;
        }
    }
}
