/*
 * Wizard that creates or edits an Exchange source connection over MAPI or EWS. The constructor
 * builds a protocol page plus three pages for each protocol, then adds only the set that matches
 * the connection. The protocol page is added only when the private constructor is told to show it.
 * A protocol change drops every page except the protocol page and adds the other set. Verification
 * builds a new connection from the page values, stores it in ServerConnection and hands it to that
 * protocol's configuration page, whose status events disable Finish while a check is in progress.
 */
using System;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Common.Crypt;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings.Connections;

using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Exceptions;

using ExchangeMigration.Console.Models;
using C2Interop;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
	//-------------------------------------------------------------------------
	[BindsTo("Console.Views.DlgConnectionWizardView")]
	//-------------------------------------------------------------------------
	internal class DlgExchangeConnectionWizardViewModel : DlgConnectionWizardViewModel
	{
		#region Properties
		//---
		protected PageExchangeProtocolViewModel	PageExchangeProtocol { get; private set; }

		//---
		protected PageMapiServiceAccountViewModel			PageMapiServiceAccount { get; private set; }
		protected PageMapiServerConnectionViewModel			PageMapiServerConnection { get; private set; }
		protected PageMapiConnectionConfigurationViewModel	PageMapiConnectionConfiguration { get; private set; }

		//---
		protected PageExchangeConnectionConfigurationViewModel	PageEwsConnectionConfiguration { get; private set; }
		protected PageExchangeAdministratorCredentialsViewModel	PageEwsAdministratorCredentials { get; private set; }
		protected PageExchangeServerConnectionViewModel			PageEwsServerConnection { get; private set; }
		#endregion

		//---------------------------------------------------------------------
		public DlgExchangeConnectionWizardViewModel(ServerConnection connection, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) : 
			this(connection, false, true, serviceDialogs, serviceMessageBox)
		{ }

		//---------------------------------------------------------------------
		private DlgExchangeConnectionWizardViewModel(ServerConnection connection, bool bShowProtocolsPage, bool bEnableMapiConfiguration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) :
			base(Resources.IDS_SOURCE_CONNECTION_WIZARD_EXCHANGE_TITLE, connection, serviceDialogs, serviceMessageBox)
		{
			//---
			PageExchangeProtocol = new PageExchangeProtocolViewModel(connection, bEnableMapiConfiguration, ServiceDialogs, ServiceMessageBox);
			// The handler is attached even when the protocol page is not in Pages.
			PageExchangeProtocol.ProtocolChanged += OnProtocolChanged;
			if(bShowProtocolsPage) {
				Pages.Add(PageExchangeProtocol);
			}

			//---
			PageMapiServiceAccount = new PageMapiServiceAccountViewModel(connection as MapiSourceServerConnection, ServiceDialogs, ServiceMessageBox);
			PageMapiServerConnection = new PageMapiServerConnectionViewModel(connection as MapiSourceServerConnection, ServiceDialogs, ServiceMessageBox);
			PageMapiConnectionConfiguration = new PageMapiConnectionConfigurationViewModel(ServiceDialogs, ServiceMessageBox);
			PageMapiConnectionConfiguration.ConfigurationStatusChanged += OnConnectionConfigurationStatusChanged;

			//---
			PageEwsAdministratorCredentials = new PageExchangeAdministratorCredentialsViewModel(connection as ExchangeServerConnection, ServiceDialogs, ServiceMessageBox);
			PageEwsServerConnection = new PageExchangeServerConnectionViewModel(connection as ExchangeServerConnection, ServiceDialogs, ServiceMessageBox);
			PageEwsConnectionConfiguration = new PageExchangeConnectionConfigurationViewModel(ServiceDialogs, ServiceMessageBox);
			PageEwsConnectionConfiguration.ConfigurationStatusChanged += OnConnectionConfigurationStatusChanged;

			// MAPI pages are added only for a MapiSourceServerConnection with MAPI enabled; any
			// other connection, null included, gets the EWS pages.
			if ((connection is MapiSourceServerConnection) & bEnableMapiConfiguration) {
				PreparePagesForMapi();
			} else {
				PreparePagesForEws();
			}

			// The wizard always opens on its first page, whichever page set was added.
			SelectedPageIndex = 0;
		}

		//---------------------------------------------------------------------
		protected override bool OnVerification()
		{
			try {
				// If neither protocol is selected, or an exception is shown, verification returns
				// false.
				if (PageExchangeProtocol.IsSelectedProtocolMapi) {
					return OnVerifyMapiConnection();
				} else if (PageExchangeProtocol.IsSelectedProtocolEws) {
					return OnVerifyEwsConnection();
				}
			} catch(Exception ex) {
				ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}

			return false;
		}

		//---
		private void PreparePagesForMapi()
		{
			Pages.Add(PageMapiServiceAccount);
			Pages.Add(PageMapiServerConnection);
			Pages.Add(PageMapiConnectionConfiguration);
		}

		//---
		private void PreparePagesForEws()
		{
			Pages.Add(PageEwsAdministratorCredentials);
			Pages.Add(PageEwsServerConnection);
			Pages.Add(PageEwsConnectionConfiguration);
		}

		#region Event handlers
		//-------------------------------------------------------------------------
		private void OnProtocolChanged(string strProtocolName)
		{
			try {
				// Only the protocol page is kept, so a protocol name other than "MAPI" or "EWS"
				// leaves it as the sole page.
				Pages.RemoveAll((page) => page != PageExchangeProtocol);
				switch (strProtocolName) {
					case "MAPI": {
						PreparePagesForMapi();
					}
					break;
					case "EWS": {
						PreparePagesForEws();
					}
					break;
				}
				SelectedPageIndex = 0;
			} catch (Exception) { }
		}

		//-------------------------------------------------------------------------
		private void OnConnectionConfigurationStatusChanged(CheckActionState state)
		{
			// Finish is disabled only while the state is InProgress, and the latest state is
			// recorded in m_configurationState.
			FinishButtonEnabled = !(state == CheckActionState.InProgress);
			m_configurationState = state;
		}
		#endregion

		//-------------------------------------------------------------------------
		private bool OnVerifyMapiConnection()
		{
			//---
			var connection = new MapiSourceServerConnection();
			connection.Username = PageMapiServiceAccount.ServiceAccountLogin;
			// The password from the page is wrapped in an EncryptedString before it is stored.
			connection.Password = new EncryptedString(PageMapiServiceAccount.ServiceAccountPassword);
			connection.EnableAutodiscover = PageMapiServerConnection.IsSelectedAutomaticConnection;

			//---
			if (PageMapiServerConnection.IsSelectedManualConnection) {
				string name = PageMapiServerConnection.ExchangeServerName;
				int version = PageMapiServerConnection.ExchangeServerVersion;
				connection.ServerInfo = new MapiSourceServerInfo(name, version);
			}

			//---
			ServerConnection = connection;

			//---
			PageMapiConnectionConfiguration.ConfigureConnection(connection);

			//---
			return true;
		}

		//-------------------------------------------------------------------------
		private bool OnVerifyEwsConnection()
		{
			//---
			Guid connectionID = Guid.NewGuid();
			if (ServerConnection is ExchangeServerConnection) {
				connectionID = ServerConnection.ID;
			}

			//---
			var connection = new ExchangeServerConnection(connectionID);
			connection.UserPrincipalName = PageEwsAdministratorCredentials.UserPrincipalName;
			connection.SmtpAddress = PageEwsAdministratorCredentials.UserEmailAddress;
			connection.Password = new EncryptedString(PageEwsAdministratorCredentials.UserPassword);

			//---
			connection.UseAutodiscover = PageEwsServerConnection.IsSelectedAutodiscoverConnection;

			//---
			if (PageEwsServerConnection.IsSelectedManualConnection) {
				connection.ServerName = PageEwsServerConnection.ExchangeServerName;
				connection.Url = PageEwsServerConnection.ExchangeWebServicesUrl;
			}

			//---
			ServerConnection = connection;

			//---
			PageEwsConnectionConfiguration.ConfigureConnection(connection);

			//---
			return true;
		}
	}
}
