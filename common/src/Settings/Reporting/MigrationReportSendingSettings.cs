using System;
using System.Collections.Generic;
using System.Linq;
using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;

namespace C2ExchangeMigration.Common.Settings.Reporting
{
    /// <summary>
    /// Who receives the reports and through which connection they are sent.
    /// </summary>
    [Serializable]
    public class MigrationReportSendingSettings
    {
        public MigrationReportSendingSettings()
        {
            ToRecipients = new List<string>();
            CcRecipients = new List<string>();
            BccRecipients = new List<string>();
        }

        /// <summary>
        /// The EWS connection whose mailbox sends the reports; null when none is chosen.
        /// </summary>
        public EwsConnection ServerConnection { get; set; }

        public List<string> ToRecipients { get; private set; }

        public List<string> CcRecipients { get; private set; }

        public List<string> BccRecipients { get; private set; }

        /// <summary>
        /// The recipients that are no valid e-mail address: those of To, then Cc, then Bcc.
        /// </summary>
        public List<string> GetInvalidAddresses()
        {
            return ToRecipients.Concat(CcRecipients).Concat(BccRecipients).Where(x => !new CEmailAddress(x).IsValidFormat()).ToList();
        }
    }
}
