/*
 * Holds the inputs for one automatch pass: the mailbox-creation and automatch settings, the target
 * connection, whether this is an Exchange migration, and a list of source mailboxes that starts
 * empty. The constructor reads the target domain from the target connection's user principal name
 * and leaves it empty when no connection is given.
 */
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using System.Collections.Generic;
using C2Common;

namespace ExchangeMigration.Console.Automatch
{
    internal class AutomatchProcessingData
    {
        public bool IsExchangeMigration { get; private set; }
        /// <summary>
        /// Starts as an empty list; it is not filled here.
        /// </summary>
        public List<MailboxMatchingEntryModel> SourceMailboxes { get; set; }
        public MailboxCreationSettings MailboxCreationSettings { get; set; }
        public AutomatchSettings AutomatchSettings { get; private set; }

        /// <summary>
        /// Gets the domain name of the Target.
        /// Based on the connection of the Target, it will not be changed really.
        /// </summary>
        /// <value>
        /// The name of the domain.
        /// </value>
        public string DomainName { get; private set; }

        public bool IsPublicFoldersOnTarget { get; set; }

        public EwsConnection ConnectionTarget { get; private set; }

        public AutomatchProcessingData(
            MailboxCreationSettings settingsMigrationAction,
            AutomatchSettings settingsAutomatch,
            EwsConnection connectionTarget,
            bool bIsExchangeMigration)
        {
            IsExchangeMigration = bIsExchangeMigration;
            SourceMailboxes = new List<MailboxMatchingEntryModel>();
            MailboxCreationSettings = settingsMigrationAction;
            AutomatchSettings = settingsAutomatch;
            ConnectionTarget = connectionTarget;

            // Stays empty when the target connection is null, so callers get an empty string and
            // never null.
            DomainName = string.Empty;
            if (ConnectionTarget != null)
            {
                // The user principal name is parsed as an email address, and only its domain is
                // kept.
                CEmailAddress ea = new CEmailAddress(ConnectionTarget.UserPrincipalName);
                DomainName = ea.Domain;
            }
        }
    }
}
