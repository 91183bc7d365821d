/*
 * Collects the Exchange account credentials for a target connection and saves them into the
 * Exchange configuration model when the page is left. Typing a user principal name fills Domain
 * with the part after the first '@'. On leaving, the name must be a valid e-mail address and the
 * password non-empty. A blank Domain is derived from the name the same way.
 */
using EVVEREL.Ews.Client.Abstractions;
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Properties;
using System;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal class PageTargetExchangeAccountCredentialsViewModel : PageConnectionSettingsBaseViewModel
    {
        #region Construction

        public PageTargetExchangeAccountCredentialsViewModel(
            ConnectionConfigurationExchangeModel configuration, 
            IDialogService serviceDialogs, 
            IMessageBoxService serviceMessageBox
        )
            : base(configuration, Resources.IDS_WIZARD_CONNECTION_ACCOUNT_PAGE_NAME, serviceDialogs, serviceMessageBox)
        {
            // The page starts from the model's values and writes back only in OnPageLeaving, so
            // edits are not saved if leaving fails.
            m_strUserPrincipalName = configuration.UserPrincipalName;
            m_strPrimarySmtpAddress = configuration.UserPrimarySmtpAddress;
            m_strUserPassword = configuration.UserPassword;
            m_strDomain = configuration.Domain;
        }
        #endregion Construction

        #region Properties

        public string UserPrincipalName
        {
            get => m_strUserPrincipalName;
            set
            {
                var strUserPrincipalName = value?.Trim();
                // Domain is recomputed only when the trimmed name changes, so re-entering the same
                // text keeps a hand-edited domain.
                if (SetProperty(ref m_strUserPrincipalName, strUserPrincipalName))
                {
                    OnUserPrincipalNameChnaged(strUserPrincipalName);
                }
            }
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
        public string Domain
        {
            get => m_strDomain;
            set => SetProperty(ref m_strDomain, value);
        }
        #endregion Properties

        #region Overridables

        public override bool OnPageLeaving()
        {
            // The base check runs outside the try, so an exception from it is not turned into a
            // message box here.
            if (!base.OnPageLeaving())
            {
                return false;
            }

            try
            {
                if (!EmailValidator.IsValidEmailAddress(UserPrincipalName))
                {
                    throw new UserInputValidationException(Resources.IDS_ERROR_INVALID_USER_PRINCIPAL_NAME);
                }

                if (string.IsNullOrEmpty(UserPassword))
                {
                    throw new UserInputValidationException(Resources.IDS_ERROR_INVALID_USER_PASSWORD);
                }

                // Reached only after the inputs pass validation; a model of another type refuses
                // the page without a message.
                if (!(Configuration is ConnectionConfigurationExchangeModel connectionConfiguration))
                {
                    return false;
                }

                connectionConfiguration.UserPrincipalName = UserPrincipalName;
                connectionConfiguration.UserPassword = UserPassword;
                // The entered principal name is also saved as the primary SMTP address.
                connectionConfiguration.UserPrimarySmtpAddress = UserPrincipalName;

                var strDomain = Domain;
                if (string.IsNullOrEmpty(strDomain))
                {
                    strDomain = UserPrincipalName
                        .Split('@')
                        .ElementAtOrDefault(1);
                }
                connectionConfiguration.Domain = strDomain;
                return true;
            }
            catch (UserInputValidationException ex)
            {
                // Validation errors appear as a warning, other errors as the exception dialog;
                // either way the page stays open.
                ServiceMessageBox.ShowWarning(ex.Message);
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
            return false;
        }
        #endregion Overridables

        #region Implementation

        private void OnUserPrincipalNameChnaged(string strUserPrincipalName)
        {
            try
            {
                if (string.IsNullOrEmpty(strUserPrincipalName))
                {
                    return;
                }

                // Only the second segment is kept, so 'a@b@c' gives 'b'.
                var strDomain = strUserPrincipalName
                    .Split('@')
                    .ElementAtOrDefault(1);
                // With no '@', or nothing after it, Domain keeps its current value rather than
                // being cleared.
                if (string.IsNullOrEmpty(strDomain))
                {
                    return;
                }

                Domain = strDomain;
            }
            catch (Exception)
            {
                //ignore - displaying error meybe annoying, but very bad if error displayed many times
            }
        }
        #endregion Implementation

        #region Data members

        private string m_strUserPrincipalName = string.Empty;
        private string m_strPrimarySmtpAddress = string.Empty;
        private string m_strUserPassword = string.Empty;
        private string m_strDomain = string.Empty;
        
        #endregion Data members
    }
}
