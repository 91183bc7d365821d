using System;
using System.Collections.Generic;
using System.Linq;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Thread-safe cache creating each item on first request and returning the same one later.
    /// </summary>
    public class ObjectCache<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> m_items = new Dictionary<TKey, TValue>();

        /// <summary>
        /// The cached item for the key; the factory runs (under the cache lock) only when missing.
        /// </summary>
        public TValue AcquireItem(TKey key, Func<TValue> factory)
        {
            lock (m_items)
            {
                if (!m_items.TryGetValue(key, out TValue value))
                {
                    value = factory();
                    m_items.Add(key, value);
                }
                return value;
            }
        }

        public bool Remove(TKey key)
        {
            lock (m_items)
                return m_items.Remove(key);
        }

        /// <summary>
        /// Snapshot of the cached items.
        /// </summary>
        public TValue[] Values
        {
            get
            {
                lock (m_items)
                    return m_items.Values.ToArray();
            }
        }
    }
}
