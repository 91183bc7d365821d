/*
 * Drives the wizard that creates or edits an Exchange or Office 365 mailbox migration job. The
 * public constructors choose create or edit state and chain to a private one that builds every
 * page up front. That constructor picks the source-mailbox page by source kind and lays out either
 * a CSV sequence or a source/target/matching sequence. Page events then keep
 * RefreshMigrationAssignments current. Toggling CSV mode swaps the same page instances in and out
 * at index 2, so their state is kept.
 */
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Services;
using C2ExchangeMigration.Common.Certificates;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class DlgWizardMigrationJobExchangeViewModel : DlgWizardMigrationJobBaseViewModel
    {
        #region Constructors/Destructors

        /// <summary>
        /// Create mode: a fresh configuration for the chosen source kind, not in edit mode, with
        /// connections editable.
        /// </summary>
        public DlgWizardMigrationJobExchangeViewModel(
            IMigrationExchangeService serviceExchange,
            ExchangeMigration.Console.Services.IServiceConnections serviceConnections,
            ExchangeMigration.Console.Services.IServiceMigrationJobs serviceMigrationJobs,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            bool bMigrateFromOffice365,
            ICertificateStore certificateStore)
            : this(new MigrationJobConfigurationExchangeModel(bMigrateFromOffice365), false, true, serviceExchange, serviceConnections, serviceMigrationJobs, serviceDialogs, serviceMessageBox, certificateStore)
        {
            if (bMigrateFromOffice365)
            {
                WindowCaption = ExchangeMigration.Console.Properties.Resources.IDS_JOB_WIZARD_O365_WINDOW_CAPTION_NEW;
            }
            else
            {
                WindowCaption = ExchangeMigration.Console.Properties.Resources.IDS_JOB_WIZARD_ONPREM_WINDOW_CAPTION_NEW;
            }

            // Only the first page is marked as seen, so a new job starts with just that page
            // visited.
            Pages[0].Seen = true;
        }

        /// <summary>
        /// Edit mode: the configuration is loaded from the existing job and its assignments, and
        /// the caller decides whether connections may be changed.
        /// </summary>
        public DlgWizardMigrationJobExchangeViewModel(
            MigrationJobExchange job, 
            IEnumerable<MigrationAssignment> assignments, 
            bool bIsConnectionEditable,
            IMigrationExchangeService serviceExchange,
            ExchangeMigration.Console.Services.IServiceConnections serviceConnections,
            ExchangeMigration.Console.Services.IServiceMigrationJobs serviceMigrationJobs,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            ICertificateStore certificateStore)
            : this(new MigrationJobConfigurationExchangeModel(job, assignments, serviceConnections), true, bIsConnectionEditable, serviceExchange, serviceConnections, serviceMigrationJobs, serviceDialogs, serviceMessageBox, certificateStore)
        {
            if (job.MigrateFromOffice365)
            {
                WindowCaption = ExchangeMigration.Console.Properties.Resources.IDS_JOB_WIZARD_O365_WINDOW_CAPTION_EDIT;
            }
            else
            {
                WindowCaption = ExchangeMigration.Console.Properties.Resources.IDS_JOB_WIZARD_ONPREM_WINDOW_CAPTION_EDIT;
            }

            // Every page is marked as seen and Finish is enabled, so an edit starts with all pages
            // visited and Finish available.
            foreach (var page in Pages)
            {
                page.Seen = true;
            }

            FinishButtonEnabled = true;
            // Starts false, so the job's existing assignments are kept until a source type or
            // filter change asks for a refresh.
            RefreshMigrationAssignments = false;
        }

        private DlgWizardMigrationJobExchangeViewModel(
            MigrationJobConfigurationExchangeModel configuration,
            bool bIsInEditMode,
            bool bIsConnectionEditable,
            IMigrationExchangeService serviceExchange,
            ExchangeMigration.Console.Services.IServiceConnections serviceConnections,
            ExchangeMigration.Console.Services.IServiceMigrationJobs serviceMigrationJobs,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            ICertificateStore certificateStore)
            : base(configuration, bIsInEditMode, bIsConnectionEditable, serviceExchange, serviceDialogs, serviceMessageBox)
        {
            // The source-mailbox page type follows the configuration's source kind. Both kinds are
            // stored in the same base-typed field, so later swaps do not depend on which one was
            // built.
            if (configuration.MigrateFromOffice365)
            {
                m_pageSourceMailboxes = new PageOffice365SourceMailboxesViewModel(configuration, bIsConnectionEditable, m_serviceExchange, serviceConnections, serviceMigrationJobs, serviceDialogs, serviceMessageBox, certificateStore);
            }
            else
            {
                m_pageSourceMailboxes = new PageExchangeSourceMailboxesViewModel(configuration, bIsConnectionEditable, m_serviceExchange, serviceConnections, serviceMigrationJobs, serviceDialogs, serviceMessageBox, certificateStore);
            }
            // The events wired here drive RefreshMigrationAssignments and the CSV page swap in the
            // handlers below.
            m_pageSourceMailboxes.FiltersChanged += this.OnPageSourceMailboxesFiltersChanged;
            PageSourceTypeViewModel pageSourceType = new PageSourceTypeViewModel(configuration, serviceMigrationJobs, serviceDialogs, serviceMessageBox);
            pageSourceType.SoruceTypeChanged += this.OnPageSourceMailboxesSoruceTypeChanged;
            m_pageMailboxMatchings = new PageMailboxMatchingViewModel(configuration, serviceMigrationJobs, m_serviceExchange, serviceDialogs, serviceMessageBox);
            m_pageMailboxMatchings.MailboxesMatched += this.OnPageMailboxMatchingMailboxesMatched;

            PageDisplayNameViewModel pageDisplayName = new PageDisplayNameViewModel(configuration, bIsConnectionEditable, serviceDialogs, serviceMessageBox);
            pageDisplayName.OnMigrateFromCsvChanged += this.OnMigrateFromCSVChanged;

            m_pageTargetMailboxesViewModel = new PageTargetMailboxesViewModel(configuration, bIsConnectionEditable, m_serviceExchange, serviceConnections, serviceDialogs, serviceMessageBox, certificateStore);

            // The CSV page is built even when it is not shown, so OnMigrateFromCSVChanged can
            // insert it later.
            m_pageMailboxesCsv = new PageMailboxesCsvViewModel(!configuration.MigrateFromOffice365, m_serviceExchange,bIsConnectionEditable, serviceMigrationJobs, serviceConnections, certificateStore, configuration, serviceDialogs, serviceMessageBox);
            

            // A null MigrateUsingCSV counts as false and gives the non-CSV layout.
            if (configuration.MigrateUsingCSV != null && configuration.MigrateUsingCSV.Value)
            {
                // CSV layout: display name, source type and CSV mailboxes, then the shared tail of
                // scheduler, time filter, folder filter, advanced settings and summary.
                Pages.Add(pageDisplayName);
                Pages.Add(pageSourceType);
                Pages.Add(m_pageMailboxesCsv);
                Pages.Add(new PageMigrationSchedulerViewModel(configuration, serviceDialogs, serviceMessageBox));
                Pages.Add(new PageMigrationTimeFilterViewModel(configuration, serviceDialogs, serviceMessageBox));
                Pages.Add(new PageMapiMigrationFoldersFilterViewModel(configuration, serviceDialogs, serviceMessageBox));
                Pages.Add(new PageMigrationAdvancedSettingsViewModel(configuration, serviceDialogs, serviceMessageBox));
                Pages.Add(new PageConfigurationSummaryViewModel(configuration, serviceDialogs, serviceMessageBox));
            }
            else
            {
                // Non-CSV layout: after the first two pages, the CSV page is replaced by source
                // mailboxes, target mailboxes and mailbox matching in that order, followed by the
                // same tail.
                Pages.Add(pageDisplayName);
                Pages.Add(pageSourceType);
                Pages.Add(m_pageSourceMailboxes);
                Pages.Add(m_pageTargetMailboxesViewModel);
                Pages.Add(m_pageMailboxMatchings);
                Pages.Add(new PageMigrationSchedulerViewModel(configuration, serviceDialogs, serviceMessageBox));
                Pages.Add(new PageMigrationTimeFilterViewModel(configuration, serviceDialogs, serviceMessageBox));
                Pages.Add(new PageMapiMigrationFoldersFilterViewModel(configuration, serviceDialogs, serviceMessageBox));
                Pages.Add(new PageMigrationAdvancedSettingsViewModel(configuration, serviceDialogs, serviceMessageBox));
                Pages.Add(new PageConfigurationSummaryViewModel(configuration, serviceDialogs, serviceMessageBox));
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// A source type change flags assignments for refresh. Any exception from the setter is
        /// swallowed, so it does not reach the page raising the event.
        /// </summary>
        private void OnPageSourceMailboxesSoruceTypeChanged()
        {
            try
            {
                RefreshMigrationAssignments = true;
            }
            catch (Exception)
            {
            }
        }

        private void OnPageSourceMailboxesFiltersChanged()
        {
            try
            {
                RefreshMigrationAssignments = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Completed matching clears the flag that the two handlers above set.
        /// </summary>
        private void OnPageMailboxMatchingMailboxesMatched()
        {
            try
            {
                RefreshMigrationAssignments = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Assumes each call flips the mode, because the pages it removes or inserts must match the
        /// layout currently shown.
        /// </summary>
        private void OnMigrateFromCSVChanged(bool bChecked)
        {
            if (bChecked)
            {
                Pages.Remove(m_pageSourceMailboxes);
                Pages.Remove(m_pageMailboxMatchings);
                Pages.Remove(m_pageTargetMailboxesViewModel);
                // Index 2 is the slot just after the first two pages added in the constructor.
                Pages.Insert(2, m_pageMailboxesCsv);
            }
            else
            {
                Pages.Remove(m_pageMailboxesCsv);
                // Inserting at index 2 in reverse order leaves source, target and matching at 2, 3
                // and 4, the same order as the non-CSV layout.
                Pages.Insert(2, m_pageMailboxMatchings);
                Pages.Insert(2, m_pageTargetMailboxesViewModel);
                Pages.Insert(2, m_pageSourceMailboxes);
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Kept as fields so the swap handler can remove and reinsert these exact instances.
        /// </summary>
        private readonly PageSourceMailboxesViewModel m_pageSourceMailboxes;
        private readonly PageMailboxMatchingViewModel m_pageMailboxMatchings;
        private readonly PageTargetMailboxesViewModel m_pageTargetMailboxesViewModel;
        private readonly PageMailboxesCsvViewModel m_pageMailboxesCsv;

        #endregion
    }
}
