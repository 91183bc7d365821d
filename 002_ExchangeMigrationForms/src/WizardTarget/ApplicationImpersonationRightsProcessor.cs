/*
 * Grants a connection's user the ApplicationImpersonation management role through PowerShell,
 * unless the user already has it. Execute opens one executor, with the Exchange host taken from
 * the cached EWS URL for on-premises records and a plain executor for the rest. It resolves the
 * user's Identity, checks the existing assignments and, for Office 365, tries
 * Enable-OrganizationCustomization. It then deletes any assignment with the generated name and
 * creates a new one. Every command runs in that one executor, which is disposed when Execute
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Extensions;
using C2ExchangeMigration.Common.PowerShell;
using C2ExchangeMigration.Common.PowerShell.Exchange;
using C2ExchangeMigration.Common.Settings.Connections;
using C2EWS.PowerShell;
using System.Management.Automation.Runspaces;

namespace ExchangeMigration.Forms.WizardTarget
{
	public class ApplicationImpersonationRightsProcessor
	{
		public void Execute(EwsConnection connection)
		{
			using (var executor = CreatePowerShellExecutor(connection))
			{
				string userIdentity = GetUserIdentity(executor, connection.UserPrincipalName);
				if (HasImpersonationRoleAssignment(executor, userIdentity))
					return;

				// Any failure of this command is ignored, so the role assignment is still
				// attempted.
				if(connection is Office365Connection)
				{
					try { executor.Proceed("Enable-OrganizationCustomization", false); }
					catch (Exception) { }
				}

				string strRoleAssignment = CreateRoleName(connection.UserPrincipalName);
				AssignImpersonationRights(executor, userIdentity, strRoleAssignment);
			}
		}

		private CPowerShellExecutor CreatePowerShellExecutor(EwsConnection connection)
		{
			var exchangeConnection = connection as ExchangeConnection;
			if(exchangeConnection != null)
				return new C2ExchangeMigration.Common.PowerShell.Exchange.ExchangePowerShellExecutor(
					C2ExchangeMigration.Common.EwsUrlsCache.AcquireUrl(connection, null).Host, connection.UserPrincipalName, connection.Password.ToString());

			return new CPowerShellExecutor(connection.UserPrincipalName, connection.Password.ToString());
		}

		private string GetUserIdentity(CPowerShellExecutor executor, string strUserPrincipalName)
		{
			string strUserIdentity = string.Empty;
			// The callback copies Identity from the result it receives and returns false.
			Func<CPowerShellExecutorResult, bool> onResult = x =>
				{
					strUserIdentity = x.GetValueOrDefault<string>("Identity");
					return false;
				};

			GetUserCommand command = new GetUserCommand(strUserPrincipalName);
			executor.Proceed(onResult, command.Command);

			// Identity stays empty when no result arrives or the result has no Identity value, and
			// that is reported as an unknown user.
			if (string.IsNullOrEmpty(strUserIdentity))
				throw new InvalidOperationException(string.Format("User '{0}' was not found.", strUserPrincipalName));

			return strUserIdentity;
		}

		private bool HasImpersonationRoleAssignment(CPowerShellExecutor executor, string strUserIdentity)
		{
			try
			{
				bool bRoleAssignmentFound = false;
				Func<CPowerShellExecutorResult, bool> onResult = x =>
					{
						string strRoleAssignee = x.GetValueOrDefault<string>("RoleAssignee");

						// The assignee is compared with the identity without regard to case. The
						// callback returns false once a match is found and true for each
						// non-match.
						if (StringComparer.OrdinalIgnoreCase.Equals(strUserIdentity, strRoleAssignee))
						{
							bRoleAssignmentFound = true;
							return false;
						}
						return true;
					};

				executor.Proceed(onResult, new GetManagementRoleAssignmentCommand("ApplicationImpersonation", strUserIdentity, true));
				return bRoleAssignmentFound;
			}
			catch { }
			return false;
		}

		private void AssignImpersonationRights(CPowerShellExecutor executor, string strUserIdentity, string strRoleName)
		{
			try
			{
				// An assignment left over under the same name is deleted first. A failure here is
				// ignored.
				executor.Proceed(new RemoveManagementRoleAssignmentCommand(strRoleName));
			}
			catch { }

			var result = executor.Proceed(new NewManagementRoleAssignment(strRoleName, "ApplicationImpersonation",  strUserIdentity));

			string strResult = result.FindValue("IsValid").ToString();
			// An empty IsValid value is treated as a failed grant.
			if (string.IsNullOrEmpty(strResult))
				throw new InvalidOperationException(
					string.Format("Failed to grant the \"{0}\" account the impersonation right. No specific error returned.", strUserIdentity));
		}

		private string CreateRoleName(string strEmailAddress)
		{
			string strProductName = ApplicationInfo.Name;

			// Prefix "C2_" plus the first letter of each word of the product name, with "CALNELIA"
			// removed, then "_" and the address.
			string strRoleName = "C2_";
			foreach (var str in strProductName.ToUpper().Replace("CALNELIA", "").Split(new[]{' '}))
			{
				if (!string.IsNullOrEmpty(str.Trim()))
					strRoleName += str[0];
			}

			strRoleName = string.Format("{0}_{1}", strRoleName, strEmailAddress);
			int maxRoleNameLength = 64;
			// Names longer than 64 characters are cut from the front, so the end of the address is
			// kept. For example, a 70-character name loses its first 6 characters, including the
			// prefix.
			if (strRoleName.Length > maxRoleNameLength)
			{
				int temp = strRoleName.Length - maxRoleNameLength;
				strRoleName = strRoleName.Substring(temp);
			}
			return strRoleName;
		}
	}
}
