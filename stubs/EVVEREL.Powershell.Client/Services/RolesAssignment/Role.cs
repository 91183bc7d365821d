// Stand-in for the maker's EVVEREL.Powershell.Client.Services.RolesAssignment.Role: an Exchange
// management role as PowerShell names it.
namespace EVVEREL.Powershell.Client.Services.RolesAssignment
{
    /// <summary>
    /// A management role; DisplayName is the role's Exchange name.
    /// </summary>
    public class Role
    {
        public string DisplayName { get; private set; }

        internal Role(string strDisplayName)
        {
            DisplayName = strDisplayName;
        }
    }
}
