using System;
using C2Exchange.WebServices.Interfaces.Types;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A problem the service found with a migration source or target, such as a mailbox that no
    /// longer exists.
    /// </summary>
    [Serializable]
    public class ResourceIssue
    {
        public ResourceIssue(ResourceIssueType type)
        {
            Type = type;
        }

        public ResourceIssueType Type { get; set; }
    }
}
