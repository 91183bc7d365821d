/*
 * Dialog model for choosing a .pfx file, entering its password and importing the certificate into
 * the given store. Browse fills PathToCertificate. When the dialog closes with a true result,
 * OnClosing runs the import, and a failed import returns false instead of passing to the base
 * close handling. After a successful import, CertificateThumbprint holds the new certificate's
 * thumbprint for the caller.
 */
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Properties;
using System;
using System.Security.Cryptography.X509Certificates;

namespace ExchangeMigration.Console.ViewModels
{
    internal class DlgCertificateImporterViewModel : DialogViewModel
    {
        // Private members
        private string m_strPathToCertificate;
        private string m_strPassword;
        private readonly ICertificateStore m_certificateStore;

        // Public properties
        public string Header { get; private set; }
        public string PathToCertificate
        {
            get => m_strPathToCertificate;
            set => SetProperty(ref m_strPathToCertificate, value);
        }
        public string Password
        {
            get => m_strPassword;
            set => SetProperty(ref m_strPassword, value);
        }
        /// <summary>
        /// Null until an import succeeds; only ImportCertificate sets it.
        /// </summary>
        public string CertificateThumbprint { get; private set; }

        // Commands
        /// <summary>
        /// Command handles button "Browse" -> search file, position of selected file will be stored in PathToCertificate
        /// </summary>
        public RelayCommand CommandBrowse { get; set; }

        // C-tor
        public DlgCertificateImporterViewModel(
            IDialogService dialogService,
            IMessageBoxService messageBoxService,
            ICertificateStore certificateStore) : base(dialogService, messageBoxService)
        {
            // Ensure
            C2Common.Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            // Members initialization
            m_certificateStore = certificateStore;

            // Commands initialization
            CommandBrowse = new RelayCommand(OnCommandBrowse);

            // Others
            Header = string.Format(Resources.IDS_CERTIFICATE_IMPORT_WINDOW_HEADER, ApplicationInfo.Name);
        }

        // Methods
        public override bool OnClosing(bool? bDialogResult)
        {
            // Only a true result triggers the import. A failure returns false without calling
            // base.OnClosing, while a false or null result skips the import entirely.
            if (bDialogResult == true && !ImportCertificate())
                return false;

            return base.OnClosing(bDialogResult);
        }

        private void OnCommandBrowse()
        {
            // Any exception while showing the file dialog is reported as a generic error, and the
            // path stays as it was.
            try
            {
                // Create file dialog with proper filter
                var dialogFile = new OpenFileDialogViewModel("Supported format (.pfx)|*.pfx", ".pfx");
                // Only a confirmed selection replaces the path; cancelling keeps the previous
                // value.
                if (DialogService.ShowDialog(dialogFile) == true)
                {
                    PathToCertificate = dialogFile.FileName;
                }
            }
            catch (Exception)
            {
                // Inform user
                MessageBoxService.ShowError(Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private bool ImportCertificate()
        {
            // File selected?
            if (string.IsNullOrWhiteSpace(PathToCertificate) || !System.IO.File.Exists(PathToCertificate))
            {
                // A missing path and a path to a file that no longer exists both get this warning.
                MessageBoxService.ShowWarning("You need to select a certificate first.");
                return false;
            }

            // try to create certificate object
            X509Certificate2 certificate = null;
            try
            {
                // The whole file is read into memory. PersistKeySet keeps the private key stored
                // after this object is gone, and Exportable allows the key to be exported later. A
                // wrong password or a bad file throws here.
                certificate = new X509Certificate2(System.IO.File.ReadAllBytes(PathToCertificate), Password, X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
            }
            catch(Exception ex)
            {
                MessageBoxService.ShowError($"Cannot read certificate data. {ex.Message}");
                return false;
            }

            // Add certificate to our store & system store
            try
            {
                // Store failures are reported with the exception message, and the thumbprint stays
                // unset.
                m_certificateStore.Add(certificate);
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowError($"Cannot import certificate. {ex.Message}");
                return false;
            }

            // Set only after both reading and storing have succeeded.
            CertificateThumbprint = certificate.Thumbprint;
            return true;
        }
    }
}
