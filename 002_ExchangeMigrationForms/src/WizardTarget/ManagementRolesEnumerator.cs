using C2ExchangeMigration.Common.PowerShell.Exchange;

namespace ExchangeMigration.Forms.WizardTarget
{
    using C2EWS.PowerShell;

    /// <summary>
    /// Adds nothing to CManagementRolesEnum beyond a constructor that takes an
    /// ExchangePowerShellExecutor.
    /// </summary>
    public class ManagementRolesEnumerator : CManagementRolesEnum
    {
        #region Public functions
        public ManagementRolesEnumerator(ExchangePowerShellExecutor executor)
            : base(executor)
        {
            // Do nothing here
        }
        #endregion
    }
}
