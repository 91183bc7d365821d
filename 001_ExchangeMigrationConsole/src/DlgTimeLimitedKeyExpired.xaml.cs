using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using System.Windows;
using System.Windows.Navigation;

using C2ExchangeMigration.Native.Interop;

using C2ExchangeMigration.Common.Configuration;
using C2WinUI;

namespace ExchangeMigration.Console
{
    /// <summary>
    /// DlgTimeLimitedKeyExpired
    /// Interaction logic for DlgTimeLimitedKeyExpired.xaml
    /// </summary>
    public partial class DlgTimeLimitedKeyExpired : Window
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
        /// DlgTimeLimitedKeyExpired
        /// </summary>
        public DlgTimeLimitedKeyExpired()
        {
            InitializeComponent();

            //Set the DemoExpiredWindow.Title to reflect the Product Pack installed
            DemoExpiredWindow.Title = C2ExchangeMigration.Common.ApplicationInfo.Name;

            //Set the Order URI to the prepopulated one in the Configuration File
            HelpConfig oHelpConfig = CHelpConfigLoader<HelpConfig>.Load();
            // Unlike DlgDemoExpired this is not wrapped in try, so a missing or malformed purchase
            // URL makes the constructor throw.
            m_wndPurchaseLink.NavigateUri = new Uri(oHelpConfig.UrlPurchase);

            // Owner must be set for WindowStartupLocation="CenterOwner" in the XAML to take
            // effect.
            Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// OnSourceInitialized
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e)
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
                // IsLicensed is still set afterwards and can be read once ShowDialog returns.
                Close();

                HelpConfig oHelpConfig = CHelpConfigLoader<HelpConfig>.Load();
                // Any failure leaves IsLicensed false and is swallowed without logging.
                IsLicensed = LicensingApi.DisplayLicensingWindow(oHelpConfig.UrlLicensingDialogMoreInfo, oHelpConfig.UrlManualActivationHelp);
            }
            catch (Exception)
            {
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
            catch (Exception)
            {
            }
        }
    }
}
