/*
 * Error report with the fixed error code "default" and a free-text description, next to the link
 * URL kept by its base.
 */
using ExchangeMigration.Console.Properties;
using C2Common;
using System;

namespace ExchangeMigration.Console.Models
{
    class DefaultErrorMessageReport : ErrorMessageReport
    {
        public string Description { get; private set; }

        public DefaultErrorMessageReport(string strUrl, string strDescription) : base(strUrl, "default")
        {
            Description = strDescription;
        }
    }
}
