// Stand-in for the maker's PowerShell error helpers (EVVEREL.Powershell.Client.Extensions): what kind of refusal a
// PowerShell RuntimeException reports, read from its error record.
using System.Management.Automation;

namespace EVVEREL.Powershell.Client.Extensions
{
    public static class RuntimeExceptionExtensions
    {
        /// <summary>
        /// The remote session or the cmdlet refused the account.
        /// </summary>
        public static bool IsAccessDeniedException(this RuntimeException exception)
        {
            return exception.ErrorRecord?.CategoryInfo.Category == ErrorCategory.PermissionDenied
                || (exception.ErrorRecord?.FullyQualifiedErrorId ?? string.Empty).Contains("AccessDenied");
        }

        /// <summary>
        /// The cmdlet is not in the session, as when the account lacks the role that brings it.
        /// </summary>
        public static bool IsCommandNotFoundException(this RuntimeException exception)
        {
            return exception is CommandNotFoundException
                || (exception.ErrorRecord?.FullyQualifiedErrorId ?? string.Empty).StartsWith("CommandNotFoundException");
        }
    }
}
