/*
 * Backs a dialog that collects a user principal name and password for a role check or assignment,
 * shown in one of four modes. The name can be typed or chosen through a nested user picker dialog.
 * When the user confirms, OnClosing keeps the dialog open with a warning until both fields are
 * filled.
 */
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Properties;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    [ExcludeFromCodeCoverage]
    internal class DlgManageRoleCredentialsViewModel : DialogViewModel
    {
        public Mode DisplayMode { get; private set; }

        public bool ShowBrowseButton { get; private set; }

        public string RoleAssignee { get; private set; }

        public string SuperUserUpn { get; private set; }

        public RelayCommand CommandBrowseUser { get; private set; }

        #region Construction

        /// <summary>
        /// The mode and the browse flag are fixed for the dialog's lifetime, since their setters
        /// are private.
        /// </summary>
        public DlgManageRoleCredentialsViewModel(Mode mode, bool bShowBrowseButton, string strRoleAssignee, string strSuperUserUpn, IDialogService serviceDialog, IMessageBoxService serviceMessageBox)
            : base(serviceDialog, serviceMessageBox)
        {
            ShowBrowseButton = bShowBrowseButton;
            RoleAssignee = strRoleAssignee;
            SuperUserUpn = strSuperUserUpn;

            DisplayMode = mode;

            CommandBrowseUser = new RelayCommand(OnCommandBrowseUser);
        }

        #endregion

        private void OnCommandBrowseUser()
        {
            try
            {
                DlgAdUserPickerViewModel dlg = new DlgAdUserPickerViewModel();

                var res = DialogService.ShowDialog(dlg);
#pragma warning disable S2583 // Conditionally executed code should be reachable
                // A picker closed with false or null leaves the current name unchanged.
                if (res != true)
                    return;
#pragma warning restore S2583 // Conditionally executed code should be reachable

                UserPrincipalName = dlg.UserPrincipalName;

            }
            catch (Exception ex)
            {
                // Errors from opening or running the picker are shown to the user and not
                // rethrown.
                MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }

        }
        #region Operations

        /// <summary>
        /// Validates the entered credentials before the dialog is confirmed.
        /// </summary>
        /// <param name="bDialogResult">the dialog result value.</param>
        /// <returns>a value indicating whether dialog can be closed or not.</returns>
        public override bool OnClosing(bool? bDialogResult)
        {
            // Cancel and any other non-true result skip validation and use the base closing rule.
            if (bDialogResult != true)
                return base.OnClosing(bDialogResult);

            try
            {
                // Validation failures are thrown and caught locally, so both checks share one
                // warning path. The name is checked first, so when both fields are empty only its
                // message appears.
                if (string.IsNullOrEmpty(UserPrincipalName))
                    throw new UserInputValidationException(ExchangeMigration.Console.Properties.Resources.IDS_ERROR_INVALID_USER_PRINCIPAL_NAME);

                // The password is not trimmed, so a value made only of spaces passes this check.
                if (string.IsNullOrEmpty(UserPassword))
                    throw new UserInputValidationException(ExchangeMigration.Console.Properties.Resources.IDS_ERROR_INVALID_USER_PASSWORD);

                return true;
            }
            catch (UserInputValidationException ex)
            {
                MessageBoxService.ShowWarning(ex.Message);
            }

            return false;
        }

        #endregion
        #region Mode enum

        /// <summary>
        /// Verify is 0, and the other members follow as 1, 2 and 3.
        /// </summary>
        internal enum Mode
        {
            Verify = 0,
            VerifySuperAdmin,
            AssignExchange,
            AssignExchangeSuperAdmin
        }

        #endregion

        #region Properties

        public string UserPrincipalName
        {
            get { return m_strUserPrincipalName; }
            set
            {
                // Because of trimming, a name of only spaces is stored as an empty string and then
                // rejected by OnClosing. Null is stored as is and is rejected there too.
                if (value != null)
                {
                    SetProperty<string>(ref m_strUserPrincipalName, value.Trim());
                }
                else 
                    SetProperty<string>(ref m_strUserPrincipalName, value);
            }
        }
    
        public string UserPassword
        {
            get { return m_strUserPassword; }
            set
            {
                SetProperty<string>(ref m_strUserPassword, value);
            }
        }

        #endregion

        #region Members

        private string m_strUserPrincipalName = string.Empty;
        private string m_strUserPassword = string.Empty;

        #endregion
    }
}
