// Stand-in for the maker's EVVEREL.Licensing.PublicClient.UI.ViewModels.DlgLicenseEnterKeyViewModel: the dialog in
// which a licence key is entered and activated. Uses no WPF type.
using System;
using System.Threading;
using System.Threading.Tasks;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using EVVEREL.Licensing.Models;

namespace EVVEREL.Licensing.PublicClient.UI.ViewModels
{
    public class DlgLicenseEnterKeyViewModel : DialogViewModel
    {
        private readonly ILicensingManager m_licensingManager;
        private string m_strLicenseKey;
        private string m_strErrorMessage;

        public DlgLicenseEnterKeyViewModel(ILicensingManager licensingManager, IDialogService serviceDialogs, IMessageBoxService serviceMessageBoxes)
            : base(serviceDialogs, serviceMessageBoxes)
        {
            m_licensingManager = licensingManager ?? throw new ArgumentNullException(nameof(licensingManager));
        }

        public string LicenseKey
        {
            get { return m_strLicenseKey; }
            set { SetProperty(ref m_strLicenseKey, value); }
        }

        /// <summary>
        /// Why the last activation failed, shown in the dialog; null when it has not failed.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_strErrorMessage; }
            private set { SetProperty(ref m_strErrorMessage, value); }
        }

        /// <summary>
        /// The licence of the activated key.
        /// </summary>
        public LicenseKeyDesc License { get; private set; }

        protected override async void OnCommandOk()
        {
            await Activate();
        }

        /// <summary>
        /// Activates the entered key; the dialog closes with true once the licence server accepts it, and stays open
        /// with ErrorMessage otherwise.
        /// </summary>
        public async Task Activate()
        {
            ErrorMessage = null;
            if (string.IsNullOrWhiteSpace(LicenseKey))
            {
                ErrorMessage = "Enter a licence key.";
                return;
            }

            try
            {
                License = await m_licensingManager.ActivateLicenseKey(LicenseKey.Trim(), CancellationToken.None);
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return;
            }

            base.OnCommandOk();
        }
    }
}
