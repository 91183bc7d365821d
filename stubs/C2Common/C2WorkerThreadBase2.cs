// Stand-in for the maker's C2Common.C2WorkerThreadBase2: a background thread that waits a first
// delay, then calls OnThreadLoop at a fixed interval until it returns false or Stop cancels it.
using System;
using System.Threading;

namespace C2Common
{
    public abstract class C2WorkerThreadBase2 : IDisposable
    {
        private readonly int m_nStartDelay;
        private readonly int m_nInterval;
        private readonly CancellationTokenSource m_cts = new CancellationTokenSource();
        private Thread m_thread;

        /// <summary>
        /// Both times are in milliseconds: the wait before the first loop and between loops.
        /// </summary>
        protected C2WorkerThreadBase2(int nStartDelay, int nInterval)
        {
            m_nStartDelay = nStartDelay;
            m_nInterval = nInterval;
        }

        /// <summary>
        /// One pass of the work; returning false ends the thread.
        /// </summary>
        protected abstract bool OnThreadLoop(CancellationToken token);

        /// <summary>
        /// Called with an exception thrown by OnThreadLoop (other than the cancellation's own);
        /// returning true keeps the thread looping. By default the thread ends.
        /// </summary>
        protected virtual bool OnThreadLoopException(Exception ex)
        {
            return false;
        }

        public void Start()
        {
            m_thread = new Thread(Run) { IsBackground = true, Name = GetType().Name };
            m_thread.Start();
        }

        /// <summary>
        /// Cancels the loop and waits up to nTimeout milliseconds for the thread to end; returns
        /// whether it ended.
        /// </summary>
        public bool Stop(int nTimeout)
        {
            m_cts.Cancel();
            return m_thread == null || m_thread.Join(nTimeout);
        }

        private void Run()
        {
            CancellationToken token = m_cts.Token;
            if (token.WaitHandle.WaitOne(m_nStartDelay))
                return;

            while (!token.IsCancellationRequested)
            {
                try
                {
                    if (!OnThreadLoop(token))
                        return;
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    return;
                }
                catch (Exception ex)
                {
                    if (!OnThreadLoopException(ex))
                        return;
                }

                if (token.WaitHandle.WaitOne(m_nInterval))
                    return;
            }
        }

        /// <summary>
        /// Cancels the loop; the token source is released once the thread has ended.
        /// </summary>
        public void Dispose()
        {
            m_cts.Cancel();
            if (m_thread == null || !m_thread.IsAlive)
                m_cts.Dispose();
        }
    }
}
