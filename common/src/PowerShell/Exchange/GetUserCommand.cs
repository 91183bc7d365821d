using C2EWS.PowerShell;

namespace C2ExchangeMigration.Common.PowerShell.Exchange
{
    /// <summary>
    /// Get-User -Identity: the directory user an identity (UPN, address, alias) names.
    /// </summary>
    public class GetUserCommand
    {
        public GetUserCommand(string strIdentity)
        {
            Command = new CPowerShellCommand("Get-User").AddParameter("Identity", strIdentity);
        }

        public CPowerShellCommand Command { get; private set; }
    }
}
