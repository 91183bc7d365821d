/*
 * Credentials page for an Exchange administrator. It defaults the UPN to the current Windows user
 * and can fill the UPN and email address from an Active Directory user picker. On leaving it
 * validates the UPN and runs the base password checks. When no email address is known yet, it
 * looks the user up in the domain to derive one.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Windows;

using C2Interop;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Common.Crypt;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Extensions;
using C2ExchangeMigration.Common.Settings.Connections;

using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Exceptions;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
	//-------------------------------------------------------------------------
	[BindsTo("Console.Views.PageExchangeAdministratorCredentials")]
	//-------------------------------------------------------------------------
	internal class PageExchangeAdministratorCredentialsViewModel : PageEwsServerConnection
	{
		#region Commands
		//---
		public RelayCommand	CommandBrowseUser { get; set; }
		#endregion

		//-------------------------------------------------------------------------
		public PageExchangeAdministratorCredentialsViewModel(ExchangeServerConnection connection, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) :
			base(connection, serviceDialogs, serviceMessageBox)
		{
			// An empty UPN, from a new connection or an empty stored value, is filled with the
			// logged-on user's UPN.
			if (String.IsNullOrEmpty(UserPrincipalName)) {
				UserPrincipalName = Secur32.GetUserNameEx(Secur32.EXTENDED_NAME_FORMAT.NameUserPrincipal);
			}

			CommandBrowseUser = new RelayCommand(OnCommandBrowseUser);
		}

		//-------------------------------------------------------------------------
		public override bool OnPageLeaving()
		{
			try {
				//---
				if (!EmailValidator.IsValidEmailAddress(UserPrincipalName)) {
					throw new UserInputValidationException("Entered email address is invalid.");
				}

				//---
				if (!base.OnPageLeaving()) {
					return false;
				}

				//---
				if (!string.IsNullOrEmpty(UserEmailAddress)) {
					return true;
				}

				//---
				using (var principalContext = new PrincipalContext(ContextType.Domain, null, UserPrincipalName, UserPassword)) {
					using (var principal = UserPrincipal.FindByIdentity(principalContext, IdentityType.UserPrincipalName, UserPrincipalName)) {
						// If the user is not found, a Yes keeps the UPN and also uses it as the
						// email address.
						if (principal == null) {
							//---
							string msg = string.Format("Failed to find the user with UPN '{0}' in Active Directory.\n\nAre you sure you want to continue with this administrator's UPN?",
									UserPrincipalName);

							if (MessageBoxResult.Yes != ServiceMessageBox.ShowWarning(msg, MessageBoxButton.YesNoCancel)) {
								return false;
							}

							UserEmailAddress = UserPrincipalName;
						} else {
							var proxyAddresses = (principal.GetUnderlyingObject() as DirectoryEntry).GetValuesOrDefault<string>("proxyAddresses");
							//---
							var proxySmtp = proxyAddresses.FirstOrDefault((item) => item.StartsWith("SMTP:", StringComparison.Ordinal));
							UserEmailAddress = (proxySmtp != null) ? proxySmtp.Substring("SMTP:".Length) : null;
							// Without such an entry, the principal's EmailAddress is used, which
							// can still be empty.
							if (string.IsNullOrEmpty(UserEmailAddress)) {
								UserEmailAddress = principal.EmailAddress;
							}
						}
					}
				}

				//---
				return true;
			} catch(UserInputValidationException ex) {
				// Validation failures are shown as warnings and other exceptions with their
				// details, and both lead to the false below.
				ServiceMessageBox.ShowWarning(ex.Message);
			} catch (Exception ex) {
				ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}

			return false;
		}

		//-------------------------------------------------------------------------
		private void OnCommandBrowseUser()
		{
			try {
				var dlg = new DlgAdUserPickerViewModel();
				bool? bResult = ServiceDialogs.ShowDialog(dlg);
				// A cancelled or null dialog result leaves both fields unchanged.
				if (!bResult.HasValue || !bResult.Value) {
					return;
				}
			
				//---
				UserPrincipalName = dlg.UserPrincipalName;
				UserEmailAddress = dlg.PrimarySmtpAddress;
			} catch(Exception ex) {
				ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}
	}
}
