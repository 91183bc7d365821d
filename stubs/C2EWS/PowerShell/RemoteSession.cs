// Stand-in for an Exchange server's remote PowerShell endpoint (http://server/PowerShell/ on
// premises, Office 365's powershell-liveid): it signs the account in and answers the cmdlets the
// product runs from the organisation of the mail server stand-in (MailServers.MailServerHost).
// Role assignments are the users' roles there; the names given to assignments live here.
using System;
using System.Collections.Generic;
using System.Linq;
using C2Common.AD;
using MailServers;

namespace C2EWS.PowerShell
{
    internal class RemoteSession
    {
        private static readonly Dictionary<string, Tuple<Guid, string>> s_assignmentNames = new Dictionary<string, Tuple<Guid, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly Organization m_organization;

        private RemoteSession(Organization organization)
        {
            m_organization = organization;
        }

        /// <summary>
        /// Office 365's endpoint takes tenant accounts; a server's own endpoint takes accounts of
        /// its organisation. Anything else is access denied.
        /// </summary>
        public static RemoteSession Open(Uri uri, string strUserName, string strPassword)
        {
            try
            {
                MailServerHost.SignIn(strUserName, strPassword, out Organization organization);
                bool bOffice365 = uri.Host == CPowerShellExecutor.Office365Uri.Host;
                if (bOffice365 != organization.IsOffice365 || (!bOffice365 && !organization.Serves(uri.Host)))
                    throw new MailServerException(401, "Unauthorized", "Unauthorized");
                return new RemoteSession(organization);
            }
            catch (MailServerException)
            {
                throw new UnauthorizedAccessException($"Connecting to remote server {uri.Host} failed with the following error message: Access is denied.");
            }
        }

        public IEnumerable<Dictionary<string, object>> Invoke(CPowerShellCommand command)
        {
            switch (command.Name.ToLowerInvariant())
            {
                case "get-user":
                    // This stub returns only the one user that Identity names. Exchange's
                    // Get-User, given no Identity, lists every user instead.
                    OrgUser user = Resolve((string)command["Identity"]);
                    return new[] { new Dictionary<string, object> { { "Identity", Identity(user) }, { "UserPrincipalName", user.UserPrincipalName }, { "DisplayName", user.DisplayName }, { "DistinguishedName", user.DistinguishedName } } };
                case "get-mailbox":
                    // This stub needs ResultSize to convert to a number. Exchange's Get-Mailbox
                    // also takes Unlimited, which makes Convert.ToInt32 throw here.
                    int nResultSize = command.Has("ResultSize") ? Convert.ToInt32(command["ResultSize"]) : int.MaxValue;
                    return m_organization.Users.Where(u => u.Mailbox).Take(nResultSize)
                        .Select(u => new Dictionary<string, object> { { "Identity", Identity(u) }, { "DisplayName", u.DisplayName }, { "PrimarySmtpAddress", u.PrimarySmtpAddress }, { "UserPrincipalName", u.UserPrincipalName } }).ToList();
                case "get-managementroleassignment":
                    string strRole = (string)command["Role"];
                    IEnumerable<OrgUser> users = command.Has("RoleAssignee") ? new[] { Resolve((string)command["RoleAssignee"]) } : m_organization.Users;
                    return (from u in users
                            from role in u.Roles.ToList()
                            where strRole == null || string.Equals(role, strRole, StringComparison.OrdinalIgnoreCase)
                            select Assignment(u, role)).ToList();
                case "new-managementroleassignment":
                    return new[] { Assign((string)command["Name"], (string)command["Role"], Resolve((string)command["User"])) };
                case "remove-managementroleassignment":
                    Unassign((string)command["Identity"]);
                    return new Dictionary<string, object>[0];
                case "enable-organizationcustomization":
                    if (m_organization.IsOffice365)
                        return new Dictionary<string, object>[0];
                    break;
            }
            throw new InvalidOperationException($"The term '{command.Name}' is not recognized as the name of a cmdlet, function, script file, or operable program.");
        }

        private OrgUser Resolve(string strIdentity)
        {
            return m_organization.Users.FirstOrDefault(u => string.Equals(Identity(u), strIdentity, StringComparison.OrdinalIgnoreCase))
                ?? m_organization.FindUser(strIdentity)
                ?? throw new InvalidOperationException($"The operation couldn't be performed because object '{strIdentity}' couldn't be found on '{m_organization.Server}'.");
        }

        /// <summary>
        /// The identity Exchange shows: the canonical name of the directory object.
        /// </summary>
        private string Identity(OrgUser user)
        {
            return string.IsNullOrEmpty(user.OrganizationalUnit) ? m_organization.Domains.FirstOrDefault() + "/" + user.DisplayName : new CDistinguishedName(user.DistinguishedName).ToCanonicalName();
        }

        private string Key(string strName)
        {
            return m_organization.Id + "|" + strName;
        }

        private Dictionary<string, object> Assignment(OrgUser user, string strRole)
        {
            string strName = s_assignmentNames.Where(x => x.Key.StartsWith(m_organization.Id + "|") && x.Value.Item1 == user.Id && string.Equals(x.Value.Item2, strRole, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.Key.Substring(x.Key.IndexOf('|') + 1)).FirstOrDefault() ?? strRole + "-" + user.Alias;
            return new Dictionary<string, object> { { "Name", strName }, { "Role", strRole }, { "RoleAssignee", Identity(user) }, { "RoleAssigneeName", user.Alias }, { "Enabled", true } };
        }

        private Dictionary<string, object> Assign(string strName, string strRole, OrgUser user)
        {
            lock (s_assignmentNames)
            {
                strName = strName ?? strRole + "-" + user.Alias;
                if (s_assignmentNames.ContainsKey(Key(strName)))
                    throw new InvalidOperationException($"The role assignment object '{strName}' already exists.");
                lock (user.Roles)
                {
                    if (!user.Roles.Contains(strRole, StringComparer.OrdinalIgnoreCase))
                        user.Roles.Add(strRole);
                }
                s_assignmentNames[Key(strName)] = Tuple.Create(user.Id, strRole);
            }
            Dictionary<string, object> result = Assignment(user, strRole);
            result["IsValid"] = true;
            return result;
        }

        private void Unassign(string strName)
        {
            lock (s_assignmentNames)
            {
                Tuple<Guid, string> assignment;
                OrgUser user = s_assignmentNames.TryGetValue(Key(strName), out assignment) ? m_organization.Users.FirstOrDefault(u => u.Id == assignment.Item1) : null;
                if (user == null || !user.Roles.Contains(assignment.Item2, StringComparer.OrdinalIgnoreCase))
                    throw new InvalidOperationException($"The operation couldn't be performed because object '{strName}' couldn't be found on '{m_organization.Server}'.");
                lock (user.Roles)
                    user.Roles.RemoveAll(r => string.Equals(r, assignment.Item2, StringComparison.OrdinalIgnoreCase));
                s_assignmentNames.Remove(Key(strName));
            }
        }
    }
}
