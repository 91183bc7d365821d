/*
 * Tests connectivity to Exchange, Office 365 or on-premises, over EWS and remote PowerShell, and
 * checks or creates management role assignments for the connection's user. Each path branches on
 * whether the connection is an Office365ServerConnection; on-premises paths resolve the EWS URL
 * through EwsUrlsCache, and its host also serves as the PowerShell endpoint. Role methods share
 * one disposable executor and run each blocking call on a background task.
 */
using C2Common;
using C2EWS.Exchange;
using C2EWS.PowerShell;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.PowerShell.Exchange;
using C2ExchangeMigration.Common.PowerShell.RBAC;
using C2ExchangeMigration.Common.Settings.Connections;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.Services
{
	internal class ServiceExchangeConnectionConfigurator : IServiceExchangeConnectionConfigurator
	{
		#region IServiceExchangeConnectionConfigurator

		/// <summary>
		/// Only the on-premises branch returns a response carrying the URL and detected version; a
		/// successful Office 365 test returns null, so callers must accept a null result, and
		/// failures surface as exceptions.
		/// </summary>
		public async Task<EwsConnectionResponse> TestConnectionToEws(EwsServerConnection connection, CancellationToken cancellation)
		{
			Ensure.ParamNotNull(connection, "connection");
			if (connection is Office365ServerConnection)
				await TestConnectionToEwsOffice365(connection as Office365ServerConnection, cancellation);
			else
				return await TestConnectionToEwsOnPremises(connection as ExchangeServerConnection, cancellation);
			return null;
		}

		public async Task TestConnectionToPowerShell(EwsServerConnection connection, CancellationToken cancellation)
		{
			await TaskEx.Run(() =>
			{
				// The executor is disposed right after Connect, so this only proves a session
				// opens with the connection's own credentials.
				using (PowerShellExecutor executor = this.CreateExchangePowerShellExecutor(connection, connection.UserPrincipalName, connection.Password.ToString()))
					executor.Connect(cancellation);
			}, cancellation);
		}

		public async Task CheckRolesAssignments(EwsServerConnection connection, IEnumerable<Role> roles, Action<Role, bool> callback, string strUsername, string strPassword, CancellationToken cancellation)
		{
			Ensure.ParamNotNull(connection, "connection");
			Ensure.ParamNotNull(roles, "roles");
			Ensure.ParamNotNull(callback, "callback");
			Ensure.ParamNotNullOrEmpty(strUsername, "strUsername");
			Ensure.ParamNotNullOrEmpty(strPassword, "strPassword");

			// The executor runs under the supplied credentials, while every check targets
			// connection.UserPrincipalName, so one account can inspect another's assignments.
			using (PowerShellExecutor executor = this.CreateExchangePowerShellExecutor(connection, strUsername, strPassword))
			{
				ManagementRoleAssignmentsManager manager = new ManagementRoleAssignmentsManager();
				// Roles that are not ExchangeRole get no callback; checks are awaited one at a
				// time, so the shared executor serves one call at a time and callbacks follow
				// input order.
				foreach (ExchangeRole role in roles.OfType<ExchangeRole>())
				{
					bool bResult = await TaskEx.Run(() => { return manager.HasManagementRoleAssignment(executor, role, connection.UserPrincipalName); }, cancellation);
					callback(role, bResult);
				}
			}
		}

		public async Task ConfigureRolesAssignments(EwsServerConnection connection, IEnumerable<Role> roles, Action<Role, bool> callback, string strUsername, string strPassword, CancellationToken cancellation)
		{
			Ensure.ParamNotNull(connection, "connection");
			Ensure.ParamNotNull(roles, "roles");
			Ensure.ParamNotNull(callback, "callback");
			Ensure.ParamNotNullOrEmpty(strUsername, "strUsername");
			Ensure.ParamNotNullOrEmpty(strPassword, "strPassword");

			using (PowerShellExecutor executor = this.CreateExchangePowerShellExecutor(connection, strUsername, strPassword))
			{
				ManagementRoleAssignmentsManager manager = new ManagementRoleAssignmentsManager();
				// The organization is prepared once, before any role assignment is created.
				await TaskEx.Run(() => { manager.PrepareExchangeOrganization(executor, connection); });

				foreach (ExchangeRole role in roles.OfType<ExchangeRole>())
				{
					string strUserPrincipalName = connection.UserPrincipalName;
					string strAssignmentName = role.GenerateAssignmentName(strUserPrincipalName);
					// A false result goes to the callback and the loop continues with the next
					// role; an exception ends the loop and disposes the executor.
					bool bResult = await TaskEx.Run(() => { return manager.CreateManagementRoleAssignment(executor, strAssignmentName, role, strUserPrincipalName); }, cancellation);
					callback(role, bResult);
				}
			}
		}

		#endregion

		private PowerShellExecutor CreateExchangePowerShellExecutor(EwsServerConnection connection, string strUsername, string strPassword)
		{
			if (connection is Office365ServerConnection)
			{
				return new PowerShellExecutor(strUsername, strPassword);
			}
			else
			{
				Uri url = EwsUrlsCache.AcquireUrl(connection, null);
				return new ExchangePowerShellExecutor(url.Host, strUsername, strPassword);
			}
		}

		private async Task<EwsConnectionResponse> TestConnectionToEwsOnPremises(ExchangeServerConnection connection, CancellationToken cancellation)
		{
			Ensure.ParamNotNull(connection, "connection");

			Uri url = EwsUrlsCache.AcquireUrl(connection, null);
			if (null == url)
				throw new AutodiscoverLocalException(string.Format("Unable to locate the EWS URL for user '{0}'. Ensure that the user has an Exchange mailbox.", connection.SmtpAddress));

			// The service is created for Exchange2010_SP1, and DetectServerVersion then reports
			// the server's own version for the response.
			ExchangeVersion version = await TaskEx.Run(() =>
			{
				CExchangeService service = new CExchangeService(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1);
				service.Connect(url, new WebCredentials(connection.UserPrincipalName, connection.Password.ToString()));
				return service.DetectServerVersion();

			}, cancellation);
			
			return new EwsConnectionResponse(url, version);
		}

		private async Task TestConnectionToEwsOffice365(Office365ServerConnection connection, CancellationToken cancellation)
		{
			Ensure.ParamNotNull(connection, "connection");

			await TaskEx.Run(() =>
			{
				CExchangeService service = new CExchangeService(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1);
				// Office 365 connects by SMTP address rather than a cached URL.
				service.Connect(connection.SmtpAddress, connection.Password.ToString());

				// The bound folder is discarded; the bind only proves the credentials can read the
				// mailbox root.
				Folder root = Folder.Bind(service.Service, WellKnownFolderName.MsgFolderRoot);

			}, cancellation);
		}
	}
}
