/*
 * Extension methods that change a WPF window's native frame through user32. Each one reads a style
 * word with GetWindowLong and sets or clears flags in it with SetWindowLong. It then calls
 * SetWindowPos with SWP_FRAMECHANGED so the frame is recalculated without moving, resizing or
 * reordering the window. The handle comes from WindowInteropHelper, which returns a zero handle
 * before the window's HWND exists, so these calls only take effect once it has been created.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace C2ExchangeMigration.Native.Interop
{
    public static class WindowStyle
    {
        /// <summary>
        /// These negative indexes select the extended and the normal style words for GetWindowLong
        /// and SetWindowLong.
        /// </summary>
        const int GWL_EXSTYLE = -20;
        const int GWL_STYLE = -16;
        const int WS_EX_DLGMODALFRAME = 0x1;
        const int WS_MAXIMIZEBOX = 0x10000;
        const int WS_MINIMIZEBOX = 0x20000;

        const int SWP_NOSIZE = 0x1;
        const int SWP_NOMOVE = 0x2;
        const int SWP_NOZORDER = 0x4;
        const int SWP_FRAMECHANGED = 0x20;

        const uint WM_SETICON = 0x0080;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        /// <summary>
        /// User32/SetWindowPos function, used to update a 
        /// </summary>
        /// <param name="hwnd">window handle to update. </param>
        /// <returns>True for success otherwise false.</returns>
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(
           IntPtr hwnd,
           IntPtr hwndInsertAfter,
           int x,
           int y,
           int width,
           int height,
           uint flags);

        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Use IntPtr.Zero for IconType.ICON_SMALL for icon on left side of title bar
        /// and use (IntPtr)1 for IconType.ICON_BIG for taskbar icon (left side).
        /// </summary>
        /// <param name="window"></param>
        public static void HideWindowIcon(this Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            var hwnd = interopHelper.Handle;

            // The current extended style is read first so that ORing in the new flag keeps every
            // other bit.
            int windowStyle = GetWindowLong(hwnd, GWL_EXSTYLE);

            // Adds the dialog-modal frame, and the two WM_SETICON messages below pass a null icon
            // handle to clear both the small and the big icon.
            SetWindowLong(hwnd, GWL_EXSTYLE, windowStyle | WS_EX_DLGMODALFRAME);
            SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero); // ICON_SMALL
            SendMessage(hwnd, WM_SETICON, (IntPtr)1, IntPtr.Zero); // ICON_BIG

            // Without SWP_FRAMECHANGED the changed style bits would not show in the visible frame
            // until something else forced a frame recalculation.
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                         SWP_NOZORDER | SWP_NOMOVE | SWP_NOSIZE | SWP_FRAMECHANGED);
        }

        public static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            var hwnd = interopHelper.Handle;

            int windowStyle = GetWindowLong(hwnd, GWL_STYLE);
            
            // Masks out both button bits and keeps the rest of the style word read above.
            SetWindowLong(hwnd, GWL_STYLE, windowStyle & ~(WS_MAXIMIZEBOX) & ~(WS_MINIMIZEBOX));

            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                         SWP_NOZORDER | SWP_NOMOVE | SWP_NOSIZE | SWP_FRAMECHANGED);
        }

        public static void DisableMinimizeButton(this Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            var hwnd = interopHelper.Handle;

            int windowStyle = GetWindowLong(hwnd, GWL_STYLE);

            // Clears only the minimize bit and leaves the maximize button as it was.
            SetWindowLong(hwnd, GWL_STYLE, windowStyle & ~(WS_MINIMIZEBOX));

            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                         SWP_NOZORDER | SWP_NOMOVE | SWP_NOSIZE | SWP_FRAMECHANGED);
        }
    }
}
