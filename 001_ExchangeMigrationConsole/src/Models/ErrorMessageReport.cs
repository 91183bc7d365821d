/*
 * Holds an error's link URL and code. Its link label starts as the learn-more resource text and
 * can be replaced later.
 */
using ExchangeMigration.Console.Properties;
using C2Common;

namespace ExchangeMigration.Console.Models
{
    class ErrorMessageReport
    {
        public string Url { get; private set; }
        public string ErrorCode { get; private set;}
        public string LinkLabel { get; set;}

        public ErrorMessageReport(string strUrl, string strErrorCode)
        {
            Url = strUrl;
            ErrorCode = strErrorCode;
            LinkLabel = Resources.IDS_LEARN_MORE_HYPERLINK_TEXT;
        }
    }
}
