using System;
using C2EWS.PowerShell;

namespace C2ExchangeMigration.Common.PowerShell.Exchange
{
    /// <summary>
    /// A remote PowerShell session of an on-premises Exchange server, at http://host/PowerShell/.
    /// </summary>
    public class ExchangePowerShellExecutor : CPowerShellExecutor
    {
        public ExchangePowerShellExecutor(string strHostName, string strUserName, string strPassword)
            : base(new Uri("http://" + strHostName + "/PowerShell/"), strUserName, strPassword)
        {
        }
    }
}
