using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;

using C2ExchangeMigration.Common.Settings.Connections;

using C2Wpf.Common.Mvvm;

using System;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
   /// <summary>
   /// Collects the source account address and password for a connection without a domain.
   /// </summary>
   internal class PageSourceExchangeAccountCredentialsNoDomainViewModel : PageConnectionSettingsBaseViewModel
   {
      #region Class properties

      /// <summary>
      /// Account username
      /// </summary>
      public string UserPrimarySmtpAddress
      {
         get => m_strPrimarySmtpAddress;
         set => SetProperty(ref m_strPrimarySmtpAddress, value);
      }

      /// <summary>
      /// Authentication password for indicated username
      /// </summary>
      public string UserPassword
      {
         get => m_strUserPassword;
         set => SetProperty(ref m_strUserPassword, value);
      }

      #endregion // Class properties

      #region Private members

      private string m_strPrimarySmtpAddress = string.Empty;
      private string m_strUserPassword = string.Empty;
      #endregion // Private members

      #region Constructor

      /// <summary>
      /// Constructs new instance of PageSourceExchangeAccountCredentialsNoDomainViewModel class
      /// </summary>
      public PageSourceExchangeAccountCredentialsNoDomainViewModel(ConnectionConfigurationExchangeModel configuration, C2Wpf.Common.IDialogService serviceDialogs, C2Wpf.Common.Mvvm.IMessageBoxService serviceMessageBox)
         : base(configuration, Resources.IDS_WIZARD_CONNECTION_ACCOUNT_PAGE_NAME, serviceDialogs, serviceMessageBox)
      {
         // fill in fields already submitted
         m_strPrimarySmtpAddress = configuration.UserPrimarySmtpAddress ?? string.Empty;
         // Null values from the configuration become empty strings, so the emptiness checks work
         // on first entry.
         m_strUserPassword = configuration.UserPassword ?? string.Empty;
      }

      #endregion // Constructor

      /// <summary>
      /// Handle leaving current page
      /// </summary>
      /// <returns>True, if can leave</returns>
      public override bool OnPageLeaving()
      {
         // check basic page settings
         if (!base.OnPageLeaving())
         {
            return false;  // not allow leaving yet
         }

         // check connection settings
         try
         {
            // check if page is empty
            if (string.IsNullOrEmpty(UserPrimarySmtpAddress))
            {
               throw new UserInputValidationException(Resources.IDS_ERROR_INVALID_USER_PRIMARY_SMTP_ADDRESS);
            }

            // check if page is empty
            if (string.IsNullOrEmpty(UserPassword))
            {
               throw new UserInputValidationException(Resources.IDS_ERROR_INVALID_USER_PASSWORD);
            }

            // Validation runs before the type check. An unexpected configuration type blocks
            // leaving without any message.
            if (Configuration is not ConnectionConfigurationExchangeModel configuration)
            {
               return false;
            }

            // The SMTP address also serves as the principal name. The connection check compares
            // this value with its initial username to detect mismatches.
            configuration.UserPrincipalName = UserPrimarySmtpAddress;
            configuration.UserPrimarySmtpAddress = UserPrimarySmtpAddress;

            configuration.UserPassword = UserPassword;

            // allow to leave page
            return true;      // allow leaving
         }
         catch (UserInputValidationException exInput)
         {
            ServiceMessageBox.ShowWarning(exInput.Message);
         }
         catch (Exception exOpen)
         {
            ServiceMessageBox.Show(exOpen, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
         }
         return false;           // not allow leaving yet
      }
   }
}
