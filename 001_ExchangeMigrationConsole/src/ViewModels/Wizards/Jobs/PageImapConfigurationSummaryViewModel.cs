/*
 * Summary page for an IMAP migration job that passes its configuration and dialog services to the
 * base summary page and adds no rows of its own.
 */
using C2ExchangeMigration.Common.Configuration;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Properties;
using System;
using MessageBox = System.Windows.MessageBox;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    class PageImapConfigurationSummaryViewModel : PageConfigurationSummaryViewModel
    {
        public PageImapConfigurationSummaryViewModel(MigrationJobConfigurationImapModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(configuration, serviceDialogs, serviceMessageBox)
        {
        }
    }
}
