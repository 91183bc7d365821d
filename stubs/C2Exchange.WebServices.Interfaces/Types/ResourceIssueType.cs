// Stand-in for ResourceIssueType of the maker's library C2Exchange.WebServices.Interfaces.
namespace C2Exchange.WebServices.Interfaces.Types
{
    /// <summary>
    /// How serious a problem found with a mailbox resource is.
    /// </summary>
    public enum ResourceIssueType
    {
        Error
    }
}
