// Stand-in for the maker's C2Wpf.Common.WaitCursor: shows WPF's wait cursor over the application while a view model
// works, from construction until Dispose.
using System;
using System.Windows.Input;

namespace C2Wpf.Common
{
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor m_previous;
        private bool m_bDisposed;

        public WaitCursor()
        {
            m_previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Puts back the cursor that was overriding before, once.
        /// </summary>
        public void Dispose()
        {
            if (m_bDisposed)
                return;
            m_bDisposed = true;
            Mouse.OverrideCursor = m_previous;
        }
    }
}
