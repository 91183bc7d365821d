/*
 * Holds the four identity fields used by automatch comparisons, filled either from a migration
 * source mailbox or from a user description, so both sides share one shape.
 */
using System;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;

namespace ExchangeMigration.Console.Automatch
{
    internal class ComparisonData
    {
        /// <summary>
        /// Only the email has a public setter, so it alone can change after construction.
        /// </summary>
        public string EmailAddress { get; set; }
        public string DisplayName { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }

        public ComparisonData(MigrationSourceMailbox mailbox)
        {
            DisplayName = mailbox.DisplayName;
            EmailAddress = mailbox.EmailAddress;
            FirstName = mailbox.FirstName;
            LastName = mailbox.LastName;
        }

        public ComparisonData(UserDescription user)
        {
            DisplayName = user.DisplayName;
            // For users the email comes from PrimarySmtpAddress.
            EmailAddress = user.PrimarySmtpAddress;
            FirstName = user.FirstName;
            LastName = user.LastName;
        }
    }
}
