using System;
using System.Threading;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Passes reported values to a handler on the synchronization context it was created on (the
    /// UI thread when created there), or on the thread pool when there is none.
    /// </summary>
    public class ProgressEx<T> : IProgressEx<T>
    {
        private readonly Action<T> m_handler;
        private readonly SynchronizationContext m_context;

        public ProgressEx(Action<T> handler)
        {
            m_handler = handler ?? throw new ArgumentNullException(nameof(handler));
            m_context = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        /// <summary>
        /// Queues the handler call and returns at once; on a UI context the calls keep their order.
        /// </summary>
        public void Report(T value)
        {
            m_context.Post(state => m_handler((T)state), value);
        }
    }
}
