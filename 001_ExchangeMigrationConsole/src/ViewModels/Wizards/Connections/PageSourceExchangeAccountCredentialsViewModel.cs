/*
 * Collects the admin account for a domain-joined source Exchange connection, checks it against
 * Active Directory and writes it into the shared configuration model. The constructor loads the
 * stored values and falls back to the current Windows user's UPN when no password is stored.
 * Leaving the page validates the input and binds to the domain with those credentials. It then
 * looks up the user to fill in the primary SMTP address, and only after that saves the UPN,
 * address and password to the configuration. A browse command lets the user pick an account
 * through DlgAdUserPickerViewModel instead of typing it.
 */
using C2Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Windows;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Interop = EVVEREL.Interop;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal class PageSourceExchangeAccountCredentialsViewModel : PageConnectionSettingsBaseViewModel
    {
        public string UserPrincipalName
        {
            get => m_strUserPrincipalName;
            // Whitespace around the UPN is trimmed on every assignment; null stays null.
            set => SetProperty(ref m_strUserPrincipalName, value?.Trim());
        }

        public string UserPrimarySmtpAddress
        {
            get => m_strPrimarySmtpAddress;
            set => SetProperty(ref m_strPrimarySmtpAddress, value);
        }

        public string UserPassword
        {
            get => m_strUserPassword;
            set => SetProperty(ref m_strUserPassword, value);
        }

        public RelayCommand CommandBrowseUser { get; private set; }

        private string m_strUserPrincipalName = string.Empty;
        private string m_strPrimarySmtpAddress = string.Empty;
        private string m_strUserPassword = string.Empty;

        public PageSourceExchangeAccountCredentialsViewModel(ConnectionConfigurationExchangeModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(configuration,
                Resources.IDS_WIZARD_CONNECTION_ACCOUNT_PAGE_NAME,
                serviceDialogs, serviceMessageBox)
        {
            m_strUserPrincipalName = configuration.UserPrincipalName;
            m_strPrimarySmtpAddress = configuration.UserPrimarySmtpAddress;
            m_strUserPassword = configuration.UserPassword;

            // Integrated sign-in may leave the password empty; it is normalised to string.Empty so
            // the bound field is never null.
            if (string.IsNullOrEmpty(m_strUserPassword))
            {
                // Password may be empty because of use of an integrated authentication,
                // when a current user is used without password. In such a case 
                // try to get the UPN of the current user and display it in the UI.
                m_strUserPrincipalName = C2Interop.Secur32.GetUserNameEx(C2Interop.Secur32.EXTENDED_NAME_FORMAT.NameUserPrincipal);
                m_strUserPassword = string.Empty;
            }

            CommandBrowseUser = new RelayCommand(OnCommandBrowseUser);
        }

        //
        // Page event handlers
        //

        public override bool OnPageLeaving()
        {
            // The base check runs first; false there keeps the user on the page.
            if (!base.OnPageLeaving())
            {
                return false;
            }

            try
            {
                // Inputs are checked before the domain lookup, and the configuration is written
                // only after the lookup succeeds, so declining the warning leaves the model
                // unchanged.
                ValidateUserInput();

                var configuration = Configuration as ConnectionConfigurationExchangeModel;
                if (configuration == null)
                {
                    return false;
                }

                // Do domain configuration
                if (!PatchSettingsFromDomain(UserPrincipalName))
                {
                    return false;
                }

                // Save settings
                configuration.UserPrincipalName = UserPrincipalName;
                configuration.UserPrimarySmtpAddress = UserPrimarySmtpAddress;
                configuration.UserPassword = UserPassword;

                return true;
            }
            catch (UserInputValidationException exception)
            {
                // Validation problems show as warnings and any other error as an exception
                // message; both keep the user on the page.
                ServiceMessageBox.ShowWarning(exception.Message);
            }
            catch (Exception exception)
            {
                ServiceMessageBox.Show(exception, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }

            return false;
        }

        //
        // Implementation
        //

        private void ValidateUserInput()
        {
            // The UPN is checked before the password, so with both empty the user sees the UPN
            // message.
            if (string.IsNullOrEmpty(UserPrincipalName))
            {
                throw new UserInputValidationException(Resources.IDS_ERROR_INVALID_USER_PRINCIPAL_NAME);
            }

            if (string.IsNullOrEmpty(UserPassword))
            {
                throw new UserInputValidationException(Resources.IDS_ERROR_INVALID_USER_PASSWORD);
            }
        }

        private bool PatchSettingsFromDomain(string strUserPrincipalName)
        {
            // ContextType.Domain with a null name binds to the computer's domain, authenticating
            // as the entered UPN and password.
            using (var context = new PrincipalContext(ContextType.Domain, null, strUserPrincipalName, UserPassword))
            {
                using (var user = UserPrincipal.FindByIdentity(context, IdentityType.UserPrincipalName, strUserPrincipalName))
                {
                    if (user == null)
                    {
                        var strWarningMessage = $"Failed to find UPN '{UserPrincipalName}' in Active Directory.\n\n" +
                            "Are you sure you want to continue with this admin account UPN?";
                        // Only Yes continues; No and Cancel both keep the user on the page.
                        if (MessageBoxResult.Yes != ServiceMessageBox.ShowWarning(strWarningMessage, MessageBoxButton.YesNoCancel))
                        {
                            return false;
                        }

                        // With no directory entry, the UPN is used as the SMTP address.
                        UserPrimarySmtpAddress = UserPrincipalName;
                    }
                    else
                    {
                        // Uppercase SMTP: marks the primary address in proxyAddresses, and the
                        // ordinal comparison skips lowercase smtp: secondary addresses; for
                        // example "SMTP:" followed by an address yields just that address.
                        var proxyAddress = (user.GetUnderlyingObject() as DirectoryEntry).GetValuesOrDefault<string>("proxyAddresses").FirstOrDefault(item => item.StartsWith("SMTP:", StringComparison.Ordinal));
                        if (!string.IsNullOrEmpty(proxyAddress))
                        {
                            UserPrimarySmtpAddress = proxyAddress.Substring("SMTP:".Length);
                        }

                        // With no primary proxy address, an address already on the page is kept;
                        // the directory's EmailAddress fills it only when it is empty.
                        if (string.IsNullOrEmpty(UserPrimarySmtpAddress))
                        {
                            UserPrimarySmtpAddress = user.EmailAddress;
                        }
                    }
                }
            }

            return true;
        }

        //
        // Commands handlers
        //

        private void OnCommandBrowseUser()
        {
            try
            {
                var viewmodel = new DlgAdUserPickerViewModel();
                var result = ServiceDialogs.ShowDialog(viewmodel);

                // A null or false dialog result means the user cancelled, and nothing changes.
                if (!result.GetValueOrDefault())
                {
                    return;
                }

                // Going through the properties trims the UPN and raises change notifications.
                UserPrincipalName = viewmodel.UserPrincipalName;
                UserPrimarySmtpAddress = viewmodel.PrimarySmtpAddress;
            }
            catch (Exception exception)
            {
                ServiceMessageBox.Show(exception, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }
    }

    /// <summary>
    /// Plain property bag that the browse command reads back after the dialog returns true.
    /// </summary>
    internal class DlgAdUserPickerViewModel : ViewModelBase
    {
        public string ActiveDirectoryPath { get; set; }

        public string UserPrincipalName { get; set; }

        public string PrimarySmtpAddress { get; set; }
    }
}
