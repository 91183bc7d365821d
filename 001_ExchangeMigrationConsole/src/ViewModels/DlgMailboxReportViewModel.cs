/*
 * Backs the mailbox report dialog. The constructor takes a report facade and the dialog service,
 * builds the caption once, and wires each command to a private handler. The view is expected to
 * set SelectedFolder first. The four selection commands then fill Reasons from that folder's
 * failures or exclusions, or with a one-entry list holding its migrated or total count, and reset
 * ReasonsListSelectedIndex to 0. Opening a detail window moves that index to the chosen reason
 * before showing its description, and saving writes the whole facade as CSV. Each handler catches
 * its own exceptions.
 */
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Reports;
using ExchangeMigration.Console.Services;
using System;
using System.Linq;
using System.Collections.Generic;
using C2ExchangeMigration.Common.Statistics;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Defines a class providing access to particular mailbox report data 
    /// </summary>
    internal class DlgMailboxReportViewModel : C2Wpf.Common.Mvvm.ViewModelBase
    {
        private IDialogServiceEx m_serviceDialogs;
        /// <summary>
        /// Holds whichever list the last selection command produced: failures, exclusions, or a
        /// single summary entry.
        /// </summary>
        private IEnumerable<object> m_reasons;
        private int m_iReasonsListSelectedIndex;
        private FolderMigrationStatistics m_selectedFolder;

        /// <summary>
        /// Gets the window caption
        /// </summary>
        public string WindowCaption { get; private set; }

        /// <summary>
        /// Gets or sets report data for selected migration
        /// </summary>
        public ExchangeMigration.Console.Reports.MailboxReportDataFacade MailboxMigration { get; private set; }

        /// <summary>
        /// Gets or sets selected folder migration summary
        /// </summary>
        public FolderMigrationStatistics SelectedFolder
        {
            get => m_selectedFolder;
            set
            {
                this.SetProperty(ref m_selectedFolder, value, nameof(SelectedFolder));
            }
        }
    
        /// <summary>
        /// Gets or sets reasons for failure or exclusion as set to UI adapted collection
        /// </summary>
        public IEnumerable<Object> Reasons
        {
            get
            {
                return m_reasons;
            }
            set
            {
                this.SetProperty(ref m_reasons, value, nameof(Reasons));
            }
        }
        
        /// <summary>
        /// Gets or sets a selected reason index
        /// </summary>
        public int ReasonsListSelectedIndex
        {
            get { return m_iReasonsListSelectedIndex; }
            set
            {
                // Setting the index it already holds returns without calling SetProperty.
                if (m_iReasonsListSelectedIndex == value)
                {
                    return;
                }
                this.SetProperty(ref m_iReasonsListSelectedIndex, value, nameof(ReasonsListSelectedIndex));

            }
        }
        
        /// <summary>
        /// Defines command for opening more informationw website 
        /// </summary>
        public RelayCommand CommandOpenLearnMoreWebsite { get; set; }

        /// <summary>
        /// Defines a command for saving report to a file 
        /// </summary>
        public RelayCommand CommandSaveReport { get; private set; }
        
        /// <summary>
        /// Defnies a command for opening error detailse window
        /// </summary>
        public RelayCommand<object> CommandOpenDetailWindow { get; private set; }

        /// <summary>
        /// Defines a command for selecting failures items
        /// </summary>
        public RelayCommand CommandSelectFailures { get; private set; }

        /// <summary>
        /// Defines a command for selecting exclusion items
        /// </summary>
        public RelayCommand CommandSelectExclusions { get; private set; }

        /// <summary>
        /// Defines a command for selecting migrated items
        /// </summary>
        public RelayCommand CommandSelectMigrated { get; private set; }

        /// <summary>
        /// Defines a command for selecting overall items
        /// </summary>
        public RelayCommand CommandSelectTotal { get; private set; }

        /// <summary>
        /// WindowCaption is computed only here, so later changes to the facade's names or address
        /// do not update it.
        /// </summary>
        public DlgMailboxReportViewModel(IDialogServiceEx serviceDialogs, ExchangeMigration.Console.Reports.MailboxReportDataFacade mailbox)
        {
            m_serviceDialogs = serviceDialogs;
            MailboxMigration = mailbox;
            WindowCaption = FormatWindowCaption(mailbox);

            CommandSaveReport = new RelayCommand(OnCommandSaveReport);
            CommandOpenDetailWindow = new RelayCommand<object>(OnCommandOpenDetailWindow);
            CommandSelectFailures = new RelayCommand(() => OnCommandSelectFailures());
            CommandSelectExclusions = new RelayCommand(() => OnCommandSelectExclusions());
            CommandSelectMigrated = new RelayCommand(() => OnCommandSelectMigrated());
            CommandSelectTotal = new RelayCommand(() => OnCommandSelectTotal());
            CommandOpenLearnMoreWebsite = new RelayCommand(OnCommandOpenLearnMoreWebsite);
        }

        private void OnCommandOpenLearnMoreWebsite()
        {
            // Loads the help configuration on every click; a failure while loading it or while
            // opening the link shows one generic error and is not logged.
            try
            {
                var config = C2WinUI.CHelpConfigLoader<HelpConfig>.Load();

                C2Common.HyperlinkNavigator.Open(config.UrlMailboxReport);
            }
            catch (Exception)
            {
                m_serviceDialogs.MessageBoxService.ShowError(Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandOpenDetailWindow(object selectedReason)
        {
            try
            {
                var strDetail = string.Empty;
                int detailedIndex = 0;
                // The reason arrives untyped from the view and is matched as an exclusion or a
                // failure; if it is neither, the detail text stays empty and the index stays 0.
                BaseMigrationExclusion exclusion = selectedReason as BaseMigrationExclusion;
                if (exclusion != null)
                {
                    strDetail = exclusion.Description;
                    // This reads SelectedFolder, so with no folder selected it throws, and the
                    // catch below logs the error and shows the message.
                    detailedIndex = SelectedFolder.Exclusions.IndexOf(exclusion);
                }
                BaseMigrationFailure failure = selectedReason as BaseMigrationFailure;
                if (failure != null)
                {
                    strDetail = failure.Description;
                    detailedIndex = SelectedFolder.Failures.IndexOf(failure);
                }
                //base index needed for comboBox selection
                if (detailedIndex == -1)
                {
                    // IndexOf returns -1 when the reason is not in the folder's list; for example,
                    // a reason missing from Failures gives -1, which becomes 0 so the combo box
                    // still gets a valid selection.
                    detailedIndex = 0;
                }
                ReasonsListSelectedIndex = detailedIndex;
                var dialogVM = new ItemDetailViewModel(strDetail);
                m_serviceDialogs.ShowDialog(dialogVM);
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_serviceDialogs.MessageBoxService.Show(ex, "No folders to select!");
            }
        }

        private void OnCommandSaveReport()
        {
            try
            {
                bool? fileSelected = null;
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog();

                saveFileDialog.Filter = "Supported format (.csv)|*.csv";
                saveFileDialog.DefaultExt = ".csv";

                fileSelected = saveFileDialog.ShowDialog();

                // ShowDialog returns a nullable bool; only true, an accepted file, continues,
                // while false or null from a cancelled dialog writes nothing.
                if (fileSelected != true)
                {
                    return;
                }

                var csvReport = new ReportCsvGenerator();
                // WriteAllText replaces any existing file at the chosen path with the generated
                // CSV text.
                System.IO.File.WriteAllText(saveFileDialog.FileName, csvReport.Proceed(MailboxMigration));
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_serviceDialogs.MessageBoxService.Show(ex, "Error occurred in MailboxReportModel");
            }
        }

        private void OnCommandSelectMigrated()
        {
            try
            {
                // Wraps the migrated count in one FolderMigrationExclusion so the reasons list can
                // show it like any other entry; with 42 migrated items the list holds one entry
                // whose text is the resource string formatted with 42.
                List<BaseMigrationExclusion> collectionExclusions = new List<BaseMigrationExclusion>() { new FolderMigrationExclusion(SelectedFolder.MigratedItemCount, string.Format(Resources.IDS_MAILBOX_REPORT_FOLDER_MIGRATED_ITEMS, SelectedFolder.MigratedItemCount)) };
                Reasons = collectionExclusions.ToList();
                ReasonsListSelectedIndex = 0;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }

        private void OnCommandSelectTotal()
        {
            try
            {
                // Same single-entry pattern as the migrated view, using the folder's total item
                // count.
                List<BaseMigrationExclusion> collectionExclusions = new List<BaseMigrationExclusion>() { new FolderMigrationExclusion(SelectedFolder.TotalItemCount, string.Format(Resources.IDS_MAILBOX_REPORT_FOLDER_TOTAL_ITEMS,SelectedFolder.TotalItemCount)) };
                Reasons = collectionExclusions.ToList();
                ReasonsListSelectedIndex = 0;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }

       
        private void OnCommandSelectFailures()
        {
            try
            {
                // ToList takes a snapshot of the folder's failures, so Reasons does not change
                // when the folder's own list changes later.
                Reasons = SelectedFolder.Failures.ToList();
                ReasonsListSelectedIndex = 0;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }

        private void OnCommandSelectExclusions()
        {
            try
            {
                Reasons = SelectedFolder.Exclusions.ToList();
                ReasonsListSelectedIndex = 0;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Picks one of four captions. If either name is null or empty, the plain title is used
        /// with the mailbox label and address; otherwise the bracketed title also includes the
        /// first and last name joined by a space. Any type other than Archive gets the
        /// primary-mailbox label; for example, FirstName "Ann" with an empty LastName on an archive
        /// gives the plain title with the archive label.
        /// </summary>
        private static String FormatWindowCaption(ExchangeMigration.Console.Reports.MailboxReportDataFacade facade)
        {
            var firstName = facade.FirstName;
            var lastName = facade.LastName;
            var strMail = facade.SourceEmailAddress;

            var bAnyNameIsMissing = (string.IsNullOrEmpty(firstName)) || (string.IsNullOrEmpty(lastName));

            if (bAnyNameIsMissing)
            {
                if (facade.SourceMailboxType != MailboxType.Archive)
                {
                    return string.Format(Resources.IDS_MAILBOX_REPORTS_WINDOW_TITLE, Resources.IDS_PRIMARY_MAILBOX_IMPLICITE, strMail);
                }
                return string.Format(Resources.IDS_MAILBOX_REPORTS_WINDOW_TITLE, Resources.IDS_ARCHIVE_MAILBOX, strMail);
            }

            // mailbox report title format - email/name/surname
            if (facade.SourceMailboxType != MailboxType.Archive)
            {
                return string.Format(Resources.IDS_MAILBOX_REPORTS_WINDOW_TITLE_BRACKETS, Resources.IDS_PRIMARY_MAILBOX_IMPLICITE, string.Join(" ", firstName, lastName), strMail); ;
            }
            return string.Format(Resources.IDS_MAILBOX_REPORTS_WINDOW_TITLE_BRACKETS, Resources.IDS_ARCHIVE_MAILBOX, string.Join(" ", firstName, lastName), strMail); ;
        }
    }
}
