/*
 * Collects the app registration details for an Office 365 connection: user email, tenant ID,
 * client ID, and either a client secret or a certificate thumbprint. OnPageEntered copies the
 * saved values from configuration.Current into the backing fields. OnPageLeaving checks the form
 * in a fixed order and writes each accepted value back. On the first invalid entry it shows a
 * warning and keeps the user on the page. Thumbprints are checked against the injected certificate
 * store, which is also handed to the import dialog.
 */
using System;

using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Properties;

using EVVEREL.Ews.Client.Abstractions;

using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Settings.Connections;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
   internal class PageOffice365ManualApplicationRegistrationViewModel : PageConnectionSettingsBaseViewModel
   {
      #region Public properties

      /// <summary>
      /// Setter trims surrounding whitespace; a null value stays null.
      /// </summary>
      public string UserEmailAddress
      {
         get => m_strUserEmailAddress;
         set => SetProperty(ref m_strUserEmailAddress, value?.Trim());
      }

      public string TenantId
      {
         get => m_strTenantId;
         set => SetProperty(ref m_strTenantId, value);
      }

      public string ClientId
      {
         get => m_strClientId;
         set => SetProperty(ref m_strClientId, value);
      }

      /// <summary>
      /// OnPageEntered loads this flag and IsCertificate as opposites, but OnPageLeaving reads only
      /// the client secret flag to choose the mode.
      /// </summary>
      public bool IsClientSecret
      {
         get => m_bIsClientSecret;
         set => SetProperty(ref m_bIsClientSecret, value);
      }
      public string ClientSecret
      {
         get => m_strClientSecret;
         set => SetProperty(ref m_strClientSecret, value);
      }

      public bool IsCertificate
      {
         get => m_bIsCertificate;
         set => SetProperty(ref m_bIsCertificate, value);
      }

      public string CertificateThumbprint
      {
         get => m_strCertificateThumbprint;
         set => SetProperty(ref m_strCertificateThumbprint, value);
      }

      /// <summary>
      /// Built once in the constructor with the application name.
      /// </summary>
      public string Header { get; private set; }
      /// <summary>
      /// Help link for source or target setup, chosen by bSource in the constructor.
      /// </summary>
      public string ManualRegistrationUrl { get; private set; }

      public RelayCommand CommandImportCertificate { get; set; }

      #endregion

      private string m_strUserEmailAddress = string.Empty;
      private string m_strTenantId = string.Empty;
      private string m_strClientId = string.Empty;
      private bool m_bIsClientSecret;
      private string m_strClientSecret;
      private bool m_bIsCertificate;
      private string m_strCertificateThumbprint;
      private readonly ICertificateStore m_certificateStore;

      public PageOffice365ManualApplicationRegistrationViewModel(ConnectionConfigurationOffice365Model configuration, C2Wpf.Common.IDialogService serviceDialogs, C2Wpf.Common.Mvvm.IMessageBoxService serviceMessageBox, ICertificateStore certificateStore, bool bSource)
         : base(configuration, Resources.IDS_WIZARD_CONNECTION_REGISTRATION_DATA_PAGE_NAME, serviceDialogs, serviceMessageBox)
      {
         C2Common.Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

         m_certificateStore = certificateStore;
         // Only the email is seeded here; OnPageEntered fills in the other fields.
         m_strUserEmailAddress = configuration.Current.UserEmailAddress;
         CommandImportCertificate = new RelayCommand(OnImportCertificate);

         Header = string.Format(Resources.IDS_CONNECTION_WIZARD_PAGE_MANUAL_REGISTRATION_HEADER, ApplicationInfo.Name);

         if (bSource)
         {
            ManualRegistrationUrl = Urls.HelpConfigurationOffice365PageSourceManualApplicationRegistration;
         }
         else
         {
            ManualRegistrationUrl = Urls.HelpConfigurationOffice365PageTargetManualApplicationRegistration;
         }
      }

      public override void OnPageEntered()
      {
         base.OnPageEntered();

         if (Configuration is not ConnectionConfigurationOffice365Model configuration)
         {
            return;
         }

         // Backing fields are written directly, bypassing the setters, so the saved email is not
         // trimmed here.
         m_strUserEmailAddress = configuration.Current.UserEmailAddress;
         m_strTenantId = configuration.Current.TenantId;
         m_strClientId = configuration.Current.ClientId;

         // Exactly one mode is loaded: its flag is set true, the other flag false, and the other
         // credential is cleared to empty.
         if (configuration.Current.WithClientSecret)
         {
            m_strClientSecret = configuration.Current.ClientSecret;
            m_bIsCertificate = false;
            m_strCertificateThumbprint = string.Empty;
            m_bIsClientSecret = true;
         }
         else
         {
            m_strCertificateThumbprint = configuration.Current.CertificateThumbPrint;
            m_bIsClientSecret = false;
            m_strClientSecret = string.Empty;
            m_bIsCertificate = true;
         }
      }

      public override bool OnPageLeaving()
      {
         try
         {
            if (!base.OnPageLeaving())
            {
               return false;
            }

            if (Configuration is not ConnectionConfigurationOffice365Model configuration)
            {
               return false;
            }

            // Checks run in order, and each passing value is written to configuration.Current at
            // once, so when a later check fails the earlier values are already saved. For example,
            // a valid email with an empty client ID saves the email and then warns about the
            // client ID.
            if (!EmailValidator.IsValidEmailAddress(UserEmailAddress))
            {
               throw new UserInputValidationException("Enter valid email address.");
            }
            configuration.Current.UserEmailAddress = UserEmailAddress;

            // check if page is empty
            if (string.IsNullOrWhiteSpace(ClientId))
            {
               throw new UserInputValidationException("Enter valid client ID.");
            }
            configuration.Current.ClientId = ClientId;

            // check if page is empty
            if (string.IsNullOrWhiteSpace(TenantId))
            {
               throw new UserInputValidationException("Enter valid tenant ID.");
            }
            configuration.Current.TenantId = TenantId;

            // The private flag picks the mode, and the unused credential is cleared in the saved
            // configuration so that only one is kept.
            if (m_bIsClientSecret)
            {
               if (string.IsNullOrWhiteSpace(ClientSecret))
               {
                  throw new UserInputValidationException("Enter valid client secret.");
               }

               configuration.Current.WithClientSecret = true;
               configuration.Current.ClientSecret = ClientSecret;
               configuration.Current.CertificateThumbPrint = string.Empty;
            }
            else
            {
               // A thumbprint must also resolve in the certificate store; a lookup that throws
               // counts as invalid.
               if (string.IsNullOrWhiteSpace(CertificateThumbprint) || !CheckCertificateIsValid(CertificateThumbprint))
               {
                  throw new UserInputValidationException("Enter valid certificate thumbprint.");
               }

               configuration.Current.WithClientSecret = false;
               configuration.Current.CertificateThumbPrint = CertificateThumbprint;
               configuration.Current.ClientSecret = string.Empty;
            }

            return true;
         }
         catch (UserInputValidationException exInput)
         {
            // Validation failures show as warnings, and any other exception is shown with the
            // failed-command message. Both cases fall through to false and keep the user on the
            // page.
            ServiceMessageBox.ShowWarning(exInput.Message);
         }
         catch (Exception exOpen)
         {
            ServiceMessageBox.Show(exOpen, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
         }
         return false;
      }

      /// <summary>
      /// Valid only when the store finds a certificate for the thumbprint; any exception from the
      /// lookup gives false.
      /// </summary>
      private bool CheckCertificateIsValid(string strCertificateThumbprint)
      {
         try
         {
            return m_certificateStore.Find(strCertificateThumbprint) != null;
         }
         catch
         {
            return false;
         }
      }

      /// <summary>
      /// Only a true dialog result copies the thumbprint, through the setter; false or null leaves
      /// the current value.
      /// </summary>
      private void OnImportCertificate()
      {
         try
         {
            var dlg = new DlgCertificateImporterViewModel(ServiceDialogs, ServiceMessageBox, m_certificateStore);
            var res = ServiceDialogs.ShowDialog(dlg);
            if (res.GetValueOrDefault())
            {
               CertificateThumbprint = dlg.CertificateThumbprint;
            }
         }
         catch (Exception)
         {
         }
      }
   }
}
