/*
 * Converts between connection records and the settings object used by the connection wizard. The
 * on-premises constructor fills the endpoint, admin user and Domain, while the Office 365
 * constructor passes false and the user principal name (as both address and logon) to the base.
 * Convert goes the other way and picks the record type from UseOnPremisesExchange.
 */
using System;
using System.Windows.Forms;

using C2EWS;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Forms
{
	[Serializable]
	public class SettingsExchangeConnection : CSettingsExchangeConnection
	{
		public SettingsExchangeConnection(ExchangeConnection connection)
		{
			UseOnPremisesExchange = true;

			EwsEndpointOnPremises = new CEwsEndpointDesc(connection.ServerName, connection.Url)
			{
				UseAutodiscover = connection.UseAutodiscover,
			};

			// The password is stored as the string that ToString gives for it.
			AdminUserDescOnPremises = new CExternalUserDesc(connection.SmtpAddress, connection.UserPrincipalName, connection.Password.ToString());

			// Domain is set only on this path; the Office 365 constructor leaves it null.
			this.Domain = connection.Domain;
		}

		public SettingsExchangeConnection(Office365Connection connection)
			: base(false, new CExternalUserDesc(connection.UserPrincipalName, connection.UserPrincipalName, connection.Password.ToString()))
		{
		}

		public string Domain { get; set; }

		/// <summary>
		/// The caller supplies connectionID, because the settings object does not hold one.
		/// </summary>
		public EwsConnection Convert(Guid connectionID)
		{
			if (UseOnPremisesExchange)
			{
				var endpointDesc = EwsEndpointOnPremises;
				var userDesc = AdminUser;

				// Domain travels back only to the on-premises record.
				return new ExchangeConnection(connectionID, userDesc.Email, userDesc.LogonName, userDesc.Password, endpointDesc.UseAutodiscover, endpointDesc.ManualEwsUrl, endpointDesc.ServerName, this.Domain);
			}

			// The Office 365 record takes only the address and password, with no endpoint.
			return new Office365Connection(connectionID, AdminUser.Email, AdminUser.Password);
		}
	}
}
