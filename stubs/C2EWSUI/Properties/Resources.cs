// Stand-in for the maker's C2EWSUI.Properties.Resources: the library's texts used by the project.
namespace C2EWSUI.Properties
{
    public static class Resources
    {
        /// <summary>{0}: the user principal name.</summary>
        public static string IDS_UPN_NOT_FOUND_IN_AD
        {
            get { return "The user '{0}' could not be found in Active Directory, or its e-mail address could not be read.\r\n\r\nDo you want to continue and use the user principal name as the e-mail address?"; }
        }
    }
}
