/*
 * Extends the library license-info dialog for this console. Entering a new license key first
 * offers to stop any migration jobs that are still active. The buy and learn-more commands open
 * fixed links. A certificate exception during refresh opens a dedicated dialog. Each command
 * override catches any exception and shows it through the message box service instead of letting
 * it escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C2Common;
using EVVEREL.Licensing.PublicClient.UI.ViewModels;
using EVVEREL.Licensing.Models.Exceptions;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Common;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels
{
    internal class DlgLicenseInfoViewModelEx : DlgLicenseInfoViewModel
	{
        public DlgLicenseInfoViewModelEx()
        {
        }

        public DlgLicenseInfoViewModelEx(
            ILicensingServiceConsole licensingServiceConsole,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBoxes)
            :base(licensingServiceConsole, serviceDialogs, serviceMessageBoxes)
        {
        }

        protected override void OnCommandEnterNewLicenseKey()
        {
            try
            {
                // If StopRunningJobs throws, the base key-entry command is skipped and the error
                // is shown instead.
                StopRunningJobs();
                base.OnCommandEnterNewLicenseKey();
            }
            catch (Exception exception)
            {
                MessageBoxService.Show(exception, ExchangeMigration.Console.Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        protected override void OnCommandBuy()
        {
            try
            {
                HyperlinkNavigator.Open(ExchangeMigration.Console.Common.Urls.UrlPurchase);
            }
            catch (Exception exception)
            {
                MessageBoxService.Show(exception, ExchangeMigration.Console.Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        protected override void OnCommandLearnMoreLink()
        {
            try
            {
                HyperlinkNavigator.Open(ExchangeMigration.Console.Common.Urls.HelpUrlLicensing);
            }
            catch (Exception exception)
            {
                MessageBoxService.Show(exception, ExchangeMigration.Console.Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        protected override void HandleExceptionOnRefresh(Exception ex)
        {
            // Only LicensingAssemblyCertificateException is redirected to
            // DlgFixCapiMessageViewModel; every other exception goes to the base handler.
            if (ex is LicensingAssemblyCertificateException)
            {
                this.DialogService.ShowDialog(new DlgFixCapiMessageViewModel());
            }
            else
            {
                base.HandleExceptionOnRefresh(ex);
            }
        }

        /// <summary>
        /// Downloads all jobs, then queries each job's condition one at a time and collects the IDs
        /// whose status is Running or StopRequested. For example, three jobs with one Running, one
        /// StopRequested and one in another state give two IDs, one prompt and, on Yes, two
        /// StopMigrationJob calls. Only Yes stops them; No and Cancel both leave the jobs alone,
        /// and the caller then goes on to key entry.
        /// </summary>
        private void StopRunningJobs()
        {
            var caller = new ServiceMigrationJobsManagementCaller();
            var jobs = caller.Service.DownloadMigrationJobs();
            // A null or empty job list returns without prompting.
            if (jobs == null || !jobs.Any())
                return;

            ICollection<Guid> runningJobs = new List<Guid>();
            foreach (var job in jobs)
            {
                var conditions = caller.Service.DownloadMigrationJobCondition(job.UniqueID);
                // Jobs already in StopRequested are included, so on Yes they receive another stop
                // call.
                if (conditions.Status == C2ExchangeMigration.Common.MigrationStatus.Running || 
                    conditions.Status == C2ExchangeMigration.Common.MigrationStatus.StopRequested)
                {
                    runningJobs.Add(job.UniqueID);
                }
            }

            if (!runningJobs.Any())
                return;

            if (MessageBoxService.ShowQuestion(Resources.IDS_LICENSING_STOP_JOBS, MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
            {
                runningJobs.ForEach(job =>
                {
                    caller.Service.StopMigrationJob(job);
                });
            }
        }
    }
}
