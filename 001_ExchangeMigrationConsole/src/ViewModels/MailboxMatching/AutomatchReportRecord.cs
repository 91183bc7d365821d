/*
 * Pairs a migration source with the target mailbox chosen for it and records whether the pair
 * already matched. Only the constructor sets AlreadyMatch.
 */
using C2ExchangeMigration.Common.Settings;
using System;
using ExchangeMigration.Console.Common;
using C2Wpf.Common;
using ExchangeMigration.Console.Models.MailboxMatching;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    class AutomatchReportRecord
    {
        public MigrationSource MigrationSource { get; set; }
        public TargetMatchingModel TargetMailbox { get; set; }
        public bool AlreadyMatch { get; private set; }

        /// <summary>
        /// The flag defaults to false, so a record built with two arguments counts as a new match.
        /// </summary>
        public AutomatchReportRecord(MigrationSource source, TargetMatchingModel matching, bool bAlreadyMatch = false)
        {
            MigrationSource = source;
            TargetMailbox = matching;
            AlreadyMatch = bAlreadyMatch;
        }
    }
}
