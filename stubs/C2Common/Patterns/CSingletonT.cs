// Stand-in for the maker's C2Common.Patterns.CSingletonT<T>: one lazily created, process-wide
// instance of T. A class derived from CSingletonT<T> names T as such a singleton.
using System.Threading;

namespace C2Common.Patterns
{
    /// <summary>
    /// Instance is created on first use, once, even when several threads ask at the same time.
    /// </summary>
    public class CSingletonT<T> where T : class, new()
    {
        private static T s_instance;
        private static readonly object s_cs = new object();

        public static T Instance
        {
            get
            {
                if (Volatile.Read(ref s_instance) == null)
                {
                    lock (s_cs)
                    {
                        if (s_instance == null)
                            Volatile.Write(ref s_instance, new T());
                    }
                }
                return s_instance;
            }
        }
    }
}
