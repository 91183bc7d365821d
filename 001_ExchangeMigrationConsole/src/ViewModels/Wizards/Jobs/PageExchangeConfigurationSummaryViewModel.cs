/*
 * Adds a formatted "Mailboxes:" row, built from the job's mailbox search settings, to the base
 * summary list of an Exchange migration job.
 */
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Common.Formatters;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    class PageExchangeConfigurationSummaryViewModel : PageConfigurationSummaryViewModel
    {
        public PageExchangeConfigurationSummaryViewModel(MigrationJobConfigurationExchangeModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(configuration, serviceDialogs, serviceMessageBox)
        {
        }

        protected override void OnPrepareConfigurations()
        {
            try
            {
                var exchangeJob = Configuration as MigrationJobConfigurationExchangeModel;
                MailboxesSearchSettingsFormatter formatter = new MailboxesSearchSettingsFormatter();
                string formatted = formatter.Format(exchangeJob.MailboxesSearchSettings);
                // Inserts at index 2, after the base page's first two rows. Any exception, such as
                // fewer than two rows or a non-Exchange configuration, is swallowed, and the
                // summary then shows without this row.
                Configurations.Insert(2, new StringValuePair("Mailboxes:", formatted));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
