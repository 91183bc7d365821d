// Stand-in for the maker's EVVEREL.Powershell.Client.Services.RolesAssignment.Roles: the Exchange
// management roles a migration uses, under their Exchange names.
namespace EVVEREL.Powershell.Client.Services.RolesAssignment
{
    public static class Roles
    {
        public static readonly Role ApplicationImpersonation = new Role("ApplicationImpersonation");
        public static readonly Role MailRecipientCreation = new Role("Mail Recipient Creation");
        public static readonly Role MailRecipients = new Role("Mail Recipients");
        public static readonly Role ViewOnlyConfiguration = new Role("View-Only Configuration");
        public static readonly Role ViewOnlyRecipients = new Role("View-Only Recipients");
        public static readonly Role PublicFolders = new Role("Public Folders");
    }
}
