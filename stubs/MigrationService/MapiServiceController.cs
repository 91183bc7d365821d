// Stand-in for the product's C2ExchangeMigration.MAPI.MapiServiceController, which installs and starts the local MAPI
// migration Windows service. No such service can exist here: this one is "installed" in the process by
// ReinstallService (as the connection wizard does) and counts as running once started.
using System;

namespace C2ExchangeMigration.MAPI
{
    public class MapiServiceController
    {
        private static readonly object s_lock = new object();
        private static string s_strAccount;
        private static bool s_bRunning;

        /// <summary>
        /// Both editions install the same service.
        /// </summary>
        public MapiServiceController(bool bIsOffice365)
        {
        }

        public string ServiceName => "ExchangeMigration.Service.MAPI";

        /// <summary>
        /// The account the running service logs on with; null while it is not running.
        /// </summary>
        internal static string RunningAccount
        {
            get { lock (s_lock) return s_bRunning ? s_strAccount : null; }
        }

        /// <summary>
        /// Whether the service has been installed.
        /// </summary>
        public bool Exists
        {
            get { lock (s_lock) return s_strAccount != null; }
        }

        /// <summary>
        /// Installs the service anew, to run as the given account; it is stopped until started.
        /// </summary>
        public void ReinstallService(string strUserName, string strPassword)
        {
            if (string.IsNullOrEmpty(strUserName))
                throw new ArgumentException("The service account is missing.", nameof(strUserName));
            lock (s_lock)
            {
                s_strAccount = strUserName;
                s_bRunning = false;
            }
        }

        public void StartService()
        {
            lock (s_lock)
            {
                if (s_strAccount == null)
                    throw new InvalidOperationException(string.Format("The service {0} is not installed.", ServiceName));
                s_bRunning = true;
            }
        }
    }
}
