// Stand-in for the maker's C2Common.HyperlinkNavigator: opens a web link with the system's
// handler for it (the default browser).
using System.Diagnostics;

namespace C2Common
{
    public static class HyperlinkNavigator
    {
        /// <summary>
        /// Hands the link to the shell; a null or empty link opens nothing.
        /// </summary>
        public static void Open(string strUrl)
        {
            if (string.IsNullOrEmpty(strUrl))
                return;

            Process.Start(new ProcessStartInfo(strUrl) { UseShellExecute = true });
        }
    }
}
