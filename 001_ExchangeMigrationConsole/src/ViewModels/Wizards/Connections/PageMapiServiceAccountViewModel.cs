/*
 * Collects the account used by the MAPI service. The constructor loads the login and password from
 * the configuration and falls back to the current Windows user's principal name when no login is
 * stored. The browse command replaces the login with one picked from the directory. OnPageLeaving
 * requires a login, asks about an empty password and writes both values back to the configuration.
 */
using System;

using EVVEREL.Interop;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    class PageMapiServiceAccountViewModel : PageConnectionSettingsBaseViewModel
    {
        private string m_strServiceAccountLogin = string.Empty;
        public string ServiceAccountLogin
        {
            get { return m_strServiceAccountLogin; }
            set { SetProperty(ref m_strServiceAccountLogin, value); }
        }

        private string m_strServiceAccountPassword = string.Empty;
        public string ServiceAccountPassword
        {
            get { return m_strServiceAccountPassword; }
            set { SetProperty(ref m_strServiceAccountPassword, value); }
        }

        public RelayCommand CommandBrowseUser
        {
            get;
            private set;
        }

        public PageMapiServiceAccountViewModel(ConnectionConfigurationMapiModel configuration, IDialogService serviceDialog, IMessageBoxService serviceMessageBox)
            : base(configuration, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVICEACCOUNT_NAME, serviceDialog, serviceMessageBox)
        {
            if (configuration != null)
            {
                m_strServiceAccountLogin = configuration.Username;
                m_strServiceAccountPassword = configuration.Password.ToString();
            }

            // Secur32.GetUserNameEx with NameUserPrincipal supplies the signed-in user's name in
            // user@domain form.
            if (string.IsNullOrEmpty(m_strServiceAccountLogin))
            {
                m_strServiceAccountLogin = Secur32.GetUserNameEx(Secur32.EXTENDED_NAME_FORMAT.NameUserPrincipal);
            }

            CommandBrowseUser = new RelayCommand(OnCommandBrowseUser);
        }

        /// <summary>
        /// Order matters: an empty login blocks, and a page with IsDirty false leaves without
        /// writing anything back.
        /// </summary>
        public override bool OnPageLeaving()
        {
            if (!base.OnPageLeaving())
            {
                return false;
            }

            if (String.IsNullOrEmpty(m_strServiceAccountLogin))
            {
                ServiceMessageBox.ShowWarning(Resources.IDS_ERROR_NO_SERVICE_ACCOUNT);
                return false;
            }

            if (!IsDirty)
            {
                return true;
            }

            var bRes = true;
            // With an empty password, Yes clears IsDirty and allows leaving. No or Cancel keeps
            // the page, yet the values below are still written to the configuration before false
            // is returned.
            if (String.IsNullOrEmpty(m_strServiceAccountPassword))
            {
                var result = ServiceMessageBox.ShowQuestion(Resources.IDS_WARNING_NO_SERVICE_ACCOUNT_PASSWORD, System.Windows.MessageBoxButton.YesNoCancel);
                if (System.Windows.MessageBoxResult.Yes == result)
                {
                    IsDirty = false;
                }
                else
                {
                    bRes = false;
                }
            }

            var configuration = Configuration as ConnectionConfigurationMapiModel;
            if (null == configuration)
            {
                return false;
            }

            configuration.Username = ServiceAccountLogin;
            configuration.Password = ServiceAccountPassword;
            return bRes;
        }

        private void OnCommandBrowseUser()
        {
            try
            {
                var viewModel = new DlgAdUserPickerViewModel();
                var bResult = ServiceDialogs.ShowDialog(viewModel);
                // A null result aborts just like false.
                if (!bResult.GetValueOrDefault())
                {
                    return;
                }
                // Only the login is replaced with the picked user's principal name; the password
                // is left as it was.
                ServiceAccountLogin = viewModel.UserPrincipalName;
            }
            catch (Exception e)
            {
                ServiceMessageBox.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }
    }
}
