/*
 * Collects the Office 365 administrator email address and password in the connection wizard and
 * writes them back to the connection configuration. The constructor loads the stored values, and
 * the properties hold the user's edits. OnPageLeaving validates them and copies them into the
 * configuration only when every check passes, returning false to keep the wizard on the page.
 */
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common.Formatters;
using ExchangeMigration.Console.Exceptions;
using System;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    class PageOffice365AdministratorCredentialsViewModel : PageConnectionSettingsBaseViewModel
    {
        public bool IsSourceConnection { get; private set; }
        public PageOffice365AdministratorCredentialsViewModel(ConnectionConfigurationOffice365Model configuration, bool bIsSourceConnection, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(configuration, ExchangeMigration.Console.Properties.Resources.IDS_WIZARD_CONNECTION_ACCOUNT_PAGE_NAME, serviceDialogs, serviceMessageBox)
        {
            m_strUserEmailAddress = configuration.UserEmailAddress;
            m_strUserPassword = configuration.UserPassword;
            // Starting the confirmation from the stored password lets an unchanged page pass the
            // match check without retyping.
            m_strConfirmedPassword = m_strUserPassword;

            IsSourceConnection = bIsSourceConnection;
        }

        private string m_strUserEmailAddress = string.Empty;
        private string m_strUserPassword = string.Empty;
        private string m_strConfirmedPassword = string.Empty;

        /// <summary>
        /// Acquires or sets the email user name.
        /// </summary>
        public string UserEmailAddress
        {
            get { return m_strUserEmailAddress; }

            // for the address, we drop any leading and trailing white space characters
            set { SetProperty(ref m_strUserEmailAddress, value != null ? value.Trim() : value); }
        }

        /// <summary>
        /// Acquires or sets the user password.
        /// </summary>
        public string UserPassword
        {
            get { return m_strUserPassword; }
            set { SetProperty(ref m_strUserPassword, value); }
        }

        /// <summary>
        /// Acquires or sets the confirmed user password.
        /// </summary>
        public string ConfirmedPassword
        {
            get { return m_strConfirmedPassword; }
            set { SetProperty(ref m_strConfirmedPassword, value); }
        }

        /// <summary>
        /// Checks run in a fixed order: the base check, then email format, then password match,
        /// then non-empty password. The first failing check throws a validation exception, which is
        /// shown as a warning, and the method returns false.
        /// </summary>
        public override bool OnPageLeaving()
        {
            try
            {
                if (!base.OnPageLeaving())
                    return false;

                if (!EmailValidator.IsValidEmailAddress(UserEmailAddress))
                    throw new UserInputValidationException("Enter valid admin account email.");

                if (!string.Equals(UserPassword, ConfirmedPassword))
                    throw new UserInputValidationException(Properties.Resources.IDS_ERROR_NOT_MATCH_SERVICE_ACCOUNT_CONFIRM_PASSWORD);

                // validate password
                if (string.IsNullOrEmpty(UserPassword))
                    throw new UserInputValidationException(Properties.Resources.IDS_ERROR_INVALID_USER_PASSWORD);
  
                // Returns false without any message if the configuration is not an Office 365
                // model.
                var connection = Configuration as ConnectionConfigurationOffice365Model;
                if (connection == null)
                {
                    return false;
                }

                // The configuration is changed only here, after all checks passed, so a page left
                // with invalid input keeps the old values.
                connection.UserEmailAddress = UserEmailAddress;
                connection.UserPassword = UserPassword;
                // The base check runs a second time, now against the updated configuration, and
                // its result decides whether the page can be left.
                return base.OnPageLeaving(); // True if no exception was thrown
            }
            catch (UserInputValidationException ex)
            {
                ServiceMessageBox.ShowWarning(ex.Message);
            }                        
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);                
            }

            return false;
        }  
    }
}
