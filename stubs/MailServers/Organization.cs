// Stand-in for the mail servers the console and the migration service talk to: one organisation
// as an on-premises Exchange server with its Active Directory, or an Office 365 tenant with its
// Azure AD, as read from the data file (see MailServerHost).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MailServers
{
    [DataContract]
    public class Organization
    {
        [DataMember(Name = "id")] public Guid Id { get; set; }
        [DataMember(Name = "name")] public string Name { get; set; }
        /// <summary>Azure AD tenant of an Office 365 organisation; empty on premises.</summary>
        [DataMember(Name = "tenantId")] public string TenantId { get; set; }
        /// <summary>Accepted domains; the first is the primary one.</summary>
        [DataMember(Name = "domains")] public List<string> Domains { get; set; }
        /// <summary>Host name of the Exchange server (outlook.office365.com for a tenant).</summary>
        [DataMember(Name = "server")] public string Server { get; set; }
        /// <summary>Exchange build, e.g. "15.1.2507.6".</summary>
        [DataMember(Name = "version")] public string Version { get; set; }
        [DataMember(Name = "users")] public List<OrgUser> Users { get; set; }
        [DataMember(Name = "databases")] public List<OrgDatabase> Databases { get; set; }
        [DataMember(Name = "groups")] public List<OrgGroup> Groups { get; set; }
        /// <summary>Public folder paths, e.g. "\Projects\2024".</summary>
        [DataMember(Name = "publicFolders")] public List<string> PublicFolders { get; set; }
        [DataMember(Name = "licenses")] public List<OrgLicense> Licenses { get; set; }
        [DataMember(Name = "applications")] public List<OrgApplication> Applications { get; set; }

        public bool IsOffice365
        {
            get { return !string.IsNullOrEmpty(TenantId); }
        }

        /// <summary>
        /// True when the address ("ann@contoso.com") or host name ("mail.contoso.com") lies in one
        /// of the organisation's domains, or names its server.
        /// </summary>
        public bool Serves(string strAddressOrHost)
        {
            if (string.IsNullOrEmpty(strAddressOrHost))
                return false;
            string strName = strAddressOrHost.Substring(strAddressOrHost.LastIndexOf('@') + 1);
            return string.Equals(strName, Server, StringComparison.OrdinalIgnoreCase)
                || Domains.Any(d => string.Equals(strName, d, StringComparison.OrdinalIgnoreCase)
                                    || strName.EndsWith("." + d, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The user an identity names, as Exchange resolves one: object or mailbox GUID, user
        /// principal name, any e-mail address, alias, DOMAIN\alias or display name.
        /// </summary>
        public OrgUser FindUser(string strIdentity)
        {
            if (string.IsNullOrWhiteSpace(strIdentity))
                return null;
            if (Guid.TryParse(strIdentity, out Guid id))
                return Users.FirstOrDefault(u => u.Id == id || (u.Mailbox && u.MailboxGuid == id));
            string strAlias = strIdentity.Substring(strIdentity.IndexOf('\\') + 1);
            return Users.FirstOrDefault(u => Same(u.UserPrincipalName, strIdentity) || u.Addresses.Any(a => Same(a, strIdentity))
                                             || Same(u.Alias, strAlias) || Same(u.DisplayName, strIdentity));
        }

        /// <summary>The user whose mailbox receives the address, or null.</summary>
        public OrgUser FindMailbox(string strAddress)
        {
            return Users.FirstOrDefault(u => u.Mailbox && u.Addresses.Any(a => Same(a, strAddress)));
        }

        public OrgDatabase FindDatabase(string strName)
        {
            return Databases.FirstOrDefault(d => Same(d.Name, strName));
        }

        internal static bool Same(string strA, string strB)
        {
            return !string.IsNullOrEmpty(strA) && string.Equals(strA, strB, StringComparison.OrdinalIgnoreCase);
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            TenantId = TenantId ?? string.Empty;
            Domains = Domains ?? new List<string>();
            Users = Users ?? new List<OrgUser>();
            Databases = Databases ?? new List<OrgDatabase>();
            Groups = Groups ?? new List<OrgGroup>();
            PublicFolders = PublicFolders ?? new List<string>();
            Licenses = Licenses ?? new List<OrgLicense>();
            Applications = Applications ?? new List<OrgApplication>();
        }
    }

    [DataContract]
    public class OrgUser
    {
        /// <summary>Directory object id (Azure AD object id in a tenant).</summary>
        [DataMember(Name = "id")] public Guid Id { get; set; }
        /// <summary>Exchange mailbox GUID (msExchMailboxGuid).</summary>
        [DataMember(Name = "mailboxGuid")] public Guid MailboxGuid { get; set; }
        [DataMember(Name = "displayName")] public string DisplayName { get; set; }
        [DataMember(Name = "firstName")] public string FirstName { get; set; }
        [DataMember(Name = "lastName")] public string LastName { get; set; }
        [DataMember(Name = "alias")] public string Alias { get; set; }
        [DataMember(Name = "department")] public string Department { get; set; }
        [DataMember(Name = "userPrincipalName")] public string UserPrincipalName { get; set; }
        [DataMember(Name = "primarySmtpAddress")] public string PrimarySmtpAddress { get; set; }
        /// <summary>Secondary addresses.</summary>
        [DataMember(Name = "emailAddresses")] public List<string> EmailAddresses { get; set; }
        /// <summary>Distinguished name of the organisational unit holding the user.</summary>
        [DataMember(Name = "ou")] public string OrganizationalUnit { get; set; }
        [DataMember(Name = "mailbox")] public bool Mailbox { get; set; }
        [DataMember(Name = "archive")] public bool Archive { get; set; }
        [DataMember(Name = "database")] public string Database { get; set; }
        /// <summary>Set only for accounts that sign in.</summary>
        [DataMember(Name = "password")] public string Password { get; set; }
        /// <summary>Exchange management roles assigned to the user.</summary>
        [DataMember(Name = "roles")] public List<string> Roles { get; set; }
        /// <summary>SKU ids of the licences assigned to the user.</summary>
        [DataMember(Name = "licenses")] public List<Guid> Licenses { get; set; }

        public IEnumerable<string> Addresses
        {
            get { return new[] { PrimarySmtpAddress }.Concat(EmailAddresses).Where(a => !string.IsNullOrEmpty(a)); }
        }

        public string DistinguishedName
        {
            get { return "CN=" + DisplayName + "," + OrganizationalUnit; }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            EmailAddresses = EmailAddresses ?? new List<string>();
            Roles = Roles ?? new List<string>();
            Licenses = Licenses ?? new List<Guid>();
            OrganizationalUnit = OrganizationalUnit ?? string.Empty;
        }
    }

    [DataContract]
    public class OrgDatabase
    {
        [DataMember(Name = "name")] public string Name { get; set; }
        [DataMember(Name = "mounted")] public bool Mounted { get; set; }
    }

    [DataContract]
    public class OrgGroup
    {
        [DataMember(Name = "dn")] public string DistinguishedName { get; set; }
        /// <summary>User principal names of the members.</summary>
        [DataMember(Name = "members")] public List<string> Members { get; set; }
    }

    [DataContract]
    public class OrgLicense
    {
        [DataMember(Name = "skuId")] public Guid SkuId { get; set; }
        [DataMember(Name = "skuPartNumber")] public string SkuPartNumber { get; set; }
        /// <summary>Units bought and active.</summary>
        [DataMember(Name = "enabled")] public int Enabled { get; set; }
        /// <summary>Units past their end date, still usable for a while.</summary>
        [DataMember(Name = "warning")] public int Warning { get; set; }
        [DataMember(Name = "servicePlans")] public List<string> ServicePlans { get; set; }
    }

    /// <summary>
    /// An application registered in a tenant: it signs in with its secret or certificate and gets
    /// the permissions it was granted.
    /// </summary>
    [DataContract]
    public class OrgApplication
    {
        [DataMember(Name = "appId")] public string AppId { get; set; }
        [DataMember(Name = "objectId")] public string ObjectId { get; set; }
        [DataMember(Name = "displayName")] public string DisplayName { get; set; }
        [DataMember(Name = "secret")] public string Secret { get; set; }
        [DataMember(Name = "certificateThumbprint")] public string CertificateThumbprint { get; set; }
        [DataMember(Name = "permissions")] public List<string> Permissions { get; set; }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            Permissions = Permissions ?? new List<string>();
        }
    }
}
