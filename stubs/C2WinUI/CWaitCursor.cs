// Stand-in for the maker's C2WinUI.CWaitCursor: shows the wait cursor until disposed.
using System;
using System.Windows.Forms;

namespace C2WinUI
{
    public class CWaitCursor : IDisposable
    {
        private readonly Cursor m_previous = Cursor.Current;

        public CWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_previous;
        }
    }
}
