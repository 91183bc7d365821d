// Stand-in for the maker's EVVEREL.Licensing.PublicClient.UI.ViewModels.DlgLicenseInfoViewModel: the licence dialog,
// showing the installed licence and offering to enter a key or buy one. Uses no WPF type.
using System;
using System.Threading;
using System.Threading.Tasks;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using EVVEREL.Licensing.Models;

namespace EVVEREL.Licensing.PublicClient.UI.ViewModels
{
    public class DlgLicenseInfoViewModel : DialogViewModel
    {
        private readonly ILicensingManager m_licensingManager;
        private LicenseKeyDesc m_license;

        public DlgLicenseInfoViewModel()
            : base(null, null)
        {
        }

        public DlgLicenseInfoViewModel(ILicensingManager licensingManager, IDialogService serviceDialogs, IMessageBoxService serviceMessageBoxes)
            : base(serviceDialogs, serviceMessageBoxes)
        {
            m_licensingManager = licensingManager ?? throw new ArgumentNullException(nameof(licensingManager));
            CommandRefresh = new RelayCommand(async () => await Refresh());
            CommandEnterNewLicenseKey = new RelayCommand(OnCommandEnterNewLicenseKey);
            CommandBuy = new RelayCommand(OnCommandBuy);
            CommandLearnMoreLink = new RelayCommand(OnCommandLearnMoreLink);
        }

        /// <summary>
        /// The licence shown; null while none is known.
        /// </summary>
        public LicenseKeyDesc License
        {
            get { return m_license; }
            private set { SetProperty(ref m_license, value); }
        }

        public RelayCommand CommandRefresh { get; }

        public RelayCommand CommandEnterNewLicenseKey { get; }

        public RelayCommand CommandBuy { get; }

        public RelayCommand CommandLearnMoreLink { get; }

        /// <summary>
        /// Fetches the licence from the licence server; a failure goes to HandleExceptionOnRefresh.
        /// </summary>
        public async Task Refresh()
        {
            try
            {
                License = await m_licensingManager.RefreshLicense(CancellationToken.None);
            }
            catch (Exception ex)
            {
                HandleExceptionOnRefresh(ex);
            }
        }

        /// <summary>
        /// Opens the key dialog; a key it activates shows here.
        /// </summary>
        protected virtual void OnCommandEnterNewLicenseKey()
        {
            var dialog = new DlgLicenseEnterKeyViewModel(m_licensingManager, DialogService, MessageBoxService);
            if (DialogService.ShowDialog(dialog) == true)
                License = dialog.License;
        }

        /// <summary>
        /// The product opens its shop.
        /// </summary>
        protected virtual void OnCommandBuy()
        {
        }

        /// <summary>
        /// The product opens its licensing help.
        /// </summary>
        protected virtual void OnCommandLearnMoreLink()
        {
        }

        protected virtual void HandleExceptionOnRefresh(Exception ex)
        {
            MessageBoxService.Show(ex, "The licence could not be fetched from the licence server.");
        }
    }
}
