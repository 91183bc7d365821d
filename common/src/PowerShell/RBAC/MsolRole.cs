namespace C2ExchangeMigration.Common.PowerShell.RBAC
{
    /// <summary>
    /// Administrator role of an Office 365 (Azure AD) directory.
    /// </summary>
    public class MsolRole : Role
    {
        public MsolRole(string strName)
            : base(strName)
        {
        }
    }
}
