// Stand-in for the maker's C2Wpf.Common.Mvvm.MessengerFactory: the process-wide messenger through
// which view models and services tell each other what happened. Uses no WPF type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace C2Wpf.Common.Mvvm
{
    public static class MessengerFactory
    {
        public static Messenger Default { get; } = new Messenger();
    }

    /// <summary>
    /// Delivers a message at once, on the sender's thread, to every action listening to its type,
    /// in the order they started listening.
    /// </summary>
    public class Messenger
    {
        private readonly object m_cs = new object();
        private readonly List<Delegate> m_listeners = new List<Delegate>();

        /// <summary>
        /// The recipient is the listener the action belongs to.
        /// </summary>
        public void Listen<T>(object recipient, Action<T> action)
        {
            lock (m_cs)
                m_listeners.Add(action);
        }

        public void Send<T>(T message)
        {
            List<Action<T>> actions;
            lock (m_cs)
                actions = m_listeners.OfType<Action<T>>().ToList();

            foreach (var action in actions)
                action(message);
        }
    }
}
