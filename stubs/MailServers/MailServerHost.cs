// Stand-in for the mail servers and their directories (Exchange with Active Directory, Office 365
// with Azure AD): it serves the organisations of a data file, signs accounts in, and issues and
// checks the access tokens of the applications registered in a tenant.
//
// The data file is the one the environment variable MAILSERVERS_DATA names; without it,
// mailservers.json beside this assembly (shipped from stubs/MailServers). What clients change
// (registered applications, role assignments) lives in memory until Reload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace MailServers
{
    public static class MailServerHost
    {
        public const string DataVariable = "MAILSERVERS_DATA";

        private static readonly TimeSpan s_tokenLifetime = TimeSpan.FromHours(1);
        private static readonly object s_cs = new object();
        private static List<Organization> s_organizations;
        private static readonly Dictionary<string, Grant> s_tokens = new Dictionary<string, Grant>();

        private class Grant
        {
            public Organization Organization;
            public OrgApplication Application;
            public DateTimeOffset ExpiresOn;
        }

        [DataContract]
        private class DataFile
        {
            [DataMember(Name = "organizations")] public List<Organization> Organizations { get; set; }
        }

        public static string DataFilePath
        {
            get
            {
                string strPath = Environment.GetEnvironmentVariable(DataVariable);
                return string.IsNullOrWhiteSpace(strPath)
                    ? Path.Combine(Path.GetDirectoryName(typeof(MailServerHost).Assembly.Location), "mailservers.json")
                    : strPath.Trim();
            }
        }

        public static IList<Organization> Organizations
        {
            get
            {
                lock (s_cs)
                {
                    if (s_organizations == null)
                    {
                        using (var stream = File.OpenRead(DataFilePath))
                            s_organizations = ((DataFile)new DataContractJsonSerializer(typeof(DataFile)).ReadObject(stream)).Organizations
                                              ?? new List<Organization>();
                    }
                    return s_organizations;
                }
            }
        }

        /// <summary>
        /// Forgets the organisations and the issued tokens; the next use reads the data file again.
        /// </summary>
        public static void Reload()
        {
            lock (s_cs)
            {
                s_organizations = null;
                s_tokens.Clear();
            }
        }

        /// <summary>The organisation serving the address or host name, or null.</summary>
        public static Organization FindByAddress(string strAddressOrHost)
        {
            return Organizations.FirstOrDefault(o => o.Serves(strAddressOrHost));
        }

        /// <summary>The tenant with the id, or the tenant one of whose domains is given, or null.</summary>
        public static Organization FindTenant(string strTenant)
        {
            return Organizations.FirstOrDefault(o => o.IsOffice365 && (Organization.Same(o.TenantId, strTenant) || o.Domains.Any(d => Organization.Same(d, strTenant))));
        }

        /// <summary>
        /// Signs an account in with its password: a user principal name, an e-mail address or
        /// DOMAIN\alias. Returns the account; a wrong name or password is refused with 401.
        /// </summary>
        public static OrgUser SignIn(string strLogonName, string strPassword, out Organization organization)
        {
            string strDomain = strLogonName != null && strLogonName.Contains("\\") ? strLogonName.Substring(0, strLogonName.IndexOf('\\')) : null;
            foreach (Organization candidate in Organizations)
            {
                if (strDomain != null && !candidate.Domains.Any(d => Organization.Same(d, strDomain) || d.StartsWith(strDomain + ".", StringComparison.OrdinalIgnoreCase)))
                    continue;
                OrgUser user = candidate.FindUser(strLogonName);
                if (user != null && !string.IsNullOrEmpty(user.Password) && user.Password == strPassword)
                {
                    organization = candidate;
                    return user;
                }
            }
            throw new MailServerException(401, "invalid_grant", $"The user name or password of '{strLogonName}' is incorrect.");
        }

        /// <summary>
        /// Client-credentials sign-in of an application: proof checks the secret or certificate the
        /// client holds against the registration. Refusals carry Azure AD's error codes.
        /// </summary>
        public static string IssueAppToken(string strTenant, string strClientId, Func<OrgApplication, bool> proof, out DateTimeOffset expiresOn)
        {
            Organization tenant = FindTenant(strTenant)
                ?? throw new MailServerException(400, "invalid_tenant", $"Tenant '{strTenant}' not found.");
            OrgApplication application = tenant.Applications.FirstOrDefault(a => Organization.Same(a.AppId, strClientId))
                ?? throw new MailServerException(400, "unauthorized_client", $"Application with identifier '{strClientId}' was not found in the directory '{tenant.Name}'.");
            if (!proof(application))
                throw new MailServerException(401, "invalid_client", $"Invalid client secret or certificate provided for application '{strClientId}'.");

            string strToken = Guid.NewGuid().ToString("N");
            expiresOn = DateTimeOffset.UtcNow + s_tokenLifetime;
            lock (s_cs)
                s_tokens[strToken] = new Grant { Organization = tenant, Application = application, ExpiresOn = expiresOn };
            return strToken;
        }

        /// <summary>
        /// Checks a bearer token on a request that needs one of the permissions; an unknown or
        /// expired token is refused with 401, a missing permission with 403.
        /// </summary>
        public static Organization Authorize(string strToken, out OrgApplication application, params string[] permissions)
        {
            Grant grant;
            lock (s_cs)
                s_tokens.TryGetValue(strToken ?? string.Empty, out grant);
            if (grant == null || grant.ExpiresOn <= DateTimeOffset.UtcNow)
                throw new MailServerException(401, "InvalidAuthenticationToken", "Access token is empty, invalid or has expired.");
            if (!grant.Application.Permissions.Any(p => permissions.Any(q => Organization.Same(p, q))))
                throw new MailServerException(403, "Authorization_RequestDenied", "Insufficient privileges to complete the operation.");
            application = grant.Application;
            return grant.Organization;
        }
    }

    /// <summary>
    /// A refusal of a mail server or directory, with the HTTP status and error code it answers.
    /// </summary>
    public class MailServerException : Exception
    {
        public MailServerException(int nStatusCode, string strCode, string strMessage)
            : base(strMessage)
        {
            StatusCode = nStatusCode;
            Code = strCode;
        }

        public int StatusCode { get; private set; }

        public string Code { get; private set; }
    }
}
