/*
 * Holds the state for the license-expired dialog. The window title starts as the application name.
 * The IsRetail flag is read once, at construction, from the licensing service's current license.
 */
using System.Windows;
using C2Common;
using EVVEREL.Licensing.PublicClient;
using ExchangeMigration.Console.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

using C2ExchangeMigration.Common;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Interaction logic for DlgLicenseExpired.xaml
    /// </summary>
    internal class DlgLicenseExpiredViewModel : DialogViewModel
	{
        private string m_strWindowTitle = ApplicationInfo.Name;
        private ILicensingServiceConsole m_licensingServiceConsole;
        private bool m_bRetail;

        public string WindowTitle
        {
	        get => m_strWindowTitle;
	        set => SetProperty(ref m_strWindowTitle, value);
        }

        public bool IsRetail
        {
	        get { return m_bRetail; }
	        set { SetProperty(ref m_bRetail, value); }
        }

        /// <summary>
        /// Passes null services to the base, leaves IsRetail false and keeps no licensing service.
        /// </summary>
        public DlgLicenseExpiredViewModel()
            : base(null, null)
        {
        }

		public DlgLicenseExpiredViewModel(
			IDialogService serviceDialogs, 
			IMessageBoxService serviceMessageBoxes,
			ILicensingServiceConsole licensingServiceConsole)
			: base(serviceDialogs, serviceMessageBoxes)
		{
			Ensure.ParamNotNull(licensingServiceConsole, nameof(licensingServiceConsole));

			m_licensingServiceConsole = licensingServiceConsole;

            var license = m_licensingServiceConsole.License;
            // A missing license counts as non-retail. The field is written directly, so no
            // property-changed notification fires here.
            m_bRetail = license != null && license.IsRetail;
		}
	}
}
