using System;
using System.Collections.Generic;

namespace PowerSeries.Core.Mvvm.Messanger
{
    /// <summary>
    /// Keeps the receivers registered for each message type.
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

        private class Registration
        {
            public object Recipient;
            public Type MessageType;
            public Delegate Action;
        }
    }
}
