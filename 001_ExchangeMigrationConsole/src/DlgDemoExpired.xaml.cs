using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using System.Windows;
using System.Windows.Navigation;

using C2ExchangeMigration.Native.Interop;

using C2ExchangeMigration.Common.Configuration;
using C2WinUI;
using C2Common.Patterns;

namespace ExchangeMigration.Console
{
    /// <summary>
    /// DlgDemoExpired
    /// Interaction logic for DlgDemoExpired.xaml
    /// </summary>
    public partial class DlgDemoExpired : Window
    {
        private bool m_bIsLicensed;

        /// <summary>
        /// IsLicensed
        /// </summary>
        public bool IsLicensed
        {
            get { return m_bIsLicensed; }
            private set { m_bIsLicensed = value; }
        }

        /// <summary>
        /// DlgDemoExpired
        /// </summary>
        public DlgDemoExpired()
        {
            InitializeComponent();

            //Set the DemoExpiredWindow.Title to reflect the Product Pack installed
            DemoExpiredWindow.Title = C2ExchangeMigration.Common.ApplicationInfo.Name;

            //Set the Order URI to the prepopulated one in the Configuration File
            try
            {
                HelpConfig oHelpConfig = CHelpConfigLoader<HelpConfig>.Load();
                // A missing or malformed purchase URL is swallowed here, leaving the link with no
                // target instead of failing the dialog.
                m_wndPurchaseLink.NavigateUri = new Uri(oHelpConfig.UrlPurchase);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// OnSourceInitialized
        /// </summary>
        /// <param name="oArgs"></param>
        protected override void OnSourceInitialized(EventArgs oArgs)
        {
            // The base OnSourceInitialized is not called, so SourceInitialized handlers on this
            // window are not raised.
            C2ExchangeMigration.Native.Interop.WindowStyle.HideWindowIcon(this);
        }


        /// <summary>
        /// OnButtonActivate_Click
        /// </summary>
        /// <param name="oSender"></param>
        /// <param name="oArgs"></param>
        private void OnButtonActivateClick(object oSender, RoutedEventArgs oArgs)
        {
            try
            {
                // Closes first so this dialog is gone before the licensing window opens;
                // IsLicensed keeps the result for the caller after ShowDialog returns.
                Close();
                HelpConfig oHelpConfig = CHelpConfigLoader<HelpConfig>.Load();
                // If loading the config or the licensing call throws, IsLicensed stays false and
                // the exception goes to the log.
                IsLicensed = LicensingApi.DisplayLicensingWindow(oHelpConfig.UrlLicensingDialogMoreInfo, oHelpConfig.UrlManualActivationHelp);
            }
            catch (Exception oEx)
            {
                CSingletonT<CLogFile>.Instance.LogException(oEx, "DlgDemoExpired.OnButtonActivateClick");
            }
        }

        /// <summary>
        /// OnOrderWebsiteNavigate
        /// </summary>
        /// <param name="oSender"></param>
        /// <param name="oE"></param>
        private void OnOrderWebsiteNavigate(object oSender, RequestNavigateEventArgs oE)
        {
            try
            {
                //Launch the URL to purchase
                ProcessStartInfo oInfo = new ProcessStartInfo(oE.Uri.AbsoluteUri);
                Process.Start(oInfo);
                // Handled is set only after the browser launch succeeds.
                oE.Handled = true;
            }
            catch (Exception oEx)
            {
                CSingletonT<CLogFile>.Instance.LogException(oEx, "DlgDemoExpired.OnOrderWebsiteNavigate");
            }
        }
    }
}
