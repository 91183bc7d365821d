/*
 * Abstract base for wizard pages that collect EWS credentials: user principal name, email address,
 * password and its confirmation. The constructor copies these values from an existing connection,
 * or leaves them empty when none is given. OnPageLeaving enforces a matching confirmation, asks
 * before accepting an empty password and then uses the UPN as the email address.
 */
using System;
using System.Windows;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Common.Crypt;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings.Connections;

using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Exceptions;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using C2ExchangeMigration.Common.Extensions;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
	//-------------------------------------------------------------------------
	internal abstract class PageEwsServerConnection : PageBaseViewModel
	{
		#region Properties
		//---
		private string m_strUserPrincipalName = string.Empty;
		public string	UserEmailAddress {
			get { return m_strUserEmailAddress; }
			set {
				SetProperty(ref m_strUserEmailAddress, value, "UserEmailAddress");
			}
		}

		//---
		private string m_strUserEmailAddress = string.Empty;
		public string	UserPrincipalName {
			get { return m_strUserPrincipalName; }
			set {
				SetProperty(ref m_strUserPrincipalName, value, "UserPrincipalName");
			}
		}

		//---
		private string m_strUserPassword = string.Empty;
		public string	UserPassword {
			get { return m_strUserPassword; }
			set {
				SetProperty(ref m_strUserPassword, value, "UserPassword");
			}
		}

		//---
		private string m_strConfirmedPassword = string.Empty;
		public string	ConfirmedPassword {
			get { return m_strConfirmedPassword; }
			set {
				SetProperty(ref m_strConfirmedPassword, value, "ConfirmedPassword");
			}
		}
		#endregion

		//-------------------------------------------------------------------------
		protected PageEwsServerConnection(EwsServerConnection connection, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) :
			base(Resources.IDS_CONNECTION_PAGE_EWS_CREDENTIALS_NAME, serviceDialogs, serviceMessageBox)
		{
			// A null connection leaves every field empty. Otherwise the confirmation is set equal
			// to the decoded password, so an unchanged page passes the match check.
			if (null != connection) {
				m_strUserPrincipalName = connection.UserPrincipalName;
				m_strUserEmailAddress = connection.SmtpAddress;
				m_strUserPassword = connection.Password.ToString();
				m_strConfirmedPassword = m_strUserPassword;
			}
		}

		//-------------------------------------------------------------------------
		public override bool OnPageLeaving()
		{
			// A mismatch throws UserInputValidationException instead of returning false, so
			// callers have to catch it, as the derived page does.
			if (!String.Equals(UserPassword, ConfirmedPassword)) {
				throw new UserInputValidationException(Resources.IDS_ERROR_NOT_MATCH_SERVICE_ACCOUNT_CONFIRM_PASSWORD);
			}

			// An empty password needs an explicit Yes; No or Cancel return false and keep the user
			// on the page.
			if (string.IsNullOrEmpty(UserPassword)) {
				//---
				if (MessageBoxResult.Yes != ServiceMessageBox.ShowQuestion(Resources.IDS_WARNING_NO_SERVICE_ACCOUNT_PASSWORD, MessageBoxButton.YesNoCancel)) {
					return false;
				}

				// The email address becomes the UPN only in the empty-password case.
				UserEmailAddress = UserPrincipalName;
			}

			return true;
		}
	}
}
