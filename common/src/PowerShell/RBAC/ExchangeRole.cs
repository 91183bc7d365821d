namespace C2ExchangeMigration.Common.PowerShell.RBAC
{
    /// <summary>
    /// Exchange management role, granted through a management role assignment.
    /// </summary>
    public class ExchangeRole : Role
    {
        /// <summary>
        /// Exchange limits assignment names to 64 characters.
        /// </summary>
        private const int MaxAssignmentNameLength = 64;

        public ExchangeRole(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Name of the assignment of this role to the user, e.g. "ApplicationImpersonation-ann@contoso.com",
        /// cut to the length Exchange allows.
        /// </summary>
        public string GenerateAssignmentName(string strUserPrincipalName)
        {
            string strAssignmentName = Name + "-" + strUserPrincipalName;
            return strAssignmentName.Length <= MaxAssignmentNameLength ? strAssignmentName : strAssignmentName.Substring(0, MaxAssignmentNameLength);
        }
    }
}
