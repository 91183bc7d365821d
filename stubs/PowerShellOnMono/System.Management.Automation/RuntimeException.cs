// Stand-in for PowerShell's RuntimeException, CommandNotFoundException and their error record under Mono (see the csproj).
using System;

namespace System.Management.Automation
{
    public enum ErrorCategory
    {
        NotSpecified = 0,
        ObjectNotFound = 13,
        PermissionDenied = 18,
    }

    public class ErrorCategoryInfo
    {
        internal ErrorCategoryInfo(ErrorCategory category)
        {
            Category = category;
        }

        public ErrorCategory Category { get; }
    }

    public class ErrorRecord
    {
        /// <summary>
        /// targetObject is dropped here, while PowerShell's ErrorRecord keeps it as TargetObject.
        /// </summary>
        public ErrorRecord(Exception exception, string errorId, ErrorCategory errorCategory, object targetObject)
        {
            Exception = exception;
            FullyQualifiedErrorId = errorId;
            CategoryInfo = new ErrorCategoryInfo(errorCategory);
        }

        public Exception Exception { get; }
        public string FullyQualifiedErrorId { get; }
        public ErrorCategoryInfo CategoryInfo { get; }
    }

    public class RuntimeException : SystemException
    {
        public RuntimeException(string message) : base(message)
        {
        }

        public virtual ErrorRecord ErrorRecord => new ErrorRecord(this, GetType().Name, ErrorCategory.NotSpecified, null);
    }

    public class CommandNotFoundException : RuntimeException
    {
        public CommandNotFoundException(string message) : base(message)
        {
        }

        public override ErrorRecord ErrorRecord => new ErrorRecord(this, "CommandNotFoundException", ErrorCategory.ObjectNotFound, null);
    }
}
