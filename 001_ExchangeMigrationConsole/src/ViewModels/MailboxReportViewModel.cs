/*
 * Backs the per-mailbox migration report window. It builds a caption from the mailbox owner's name
 * and source address, and lets the user pick a folder and then one of four lists of reasons. It
 * also exposes commands that save the report as CSV, open a help page and show a detail dialog for
 * one reason. The four select commands fill Reasons from SelectedFolder, so a folder must be
 * selected first. ReasonsListSelectedIndex tracks the highlighted entry and is reset to 0 after
 * each switch, and errors are logged, some also shown through the dialog service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Statistics;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Common.Formatters;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Reports;
using ExchangeMigration.Console.Services;
using Microsoft.Win32;

namespace ExchangeMigration.Console.ViewModels
{
    class MailboxReportViewModel : ViewModelBase
    {
        public string WindowCaption { get; private set; }

        public MailboxReportDataFacade MailboxMigration { get; private set; }

        public FolderMigrationStatistics SelectedFolder
        {
            get { return m_selectedFolder; }
            set { SetProperty(ref m_selectedFolder, value); }
        }

        /// <summary>
        /// Holds the folder's Failures or Exclusions list itself, or a one-entry list built by the
        /// Migrated and Total commands, so the view binds one list for all four cases.
        /// </summary>
        public IEnumerable<object> Reasons
        {
            get { return m_reasons; }
            set
            {
                SetProperty(ref m_reasons, value);
            }
        }
        public int ReasonsListSelectedIndex
        {
            get { return m_iReasonsListSelectedIndex; }
            set
            {
                if (m_iReasonsListSelectedIndex == value) return;
                SetProperty(ref m_iReasonsListSelectedIndex, value);
                
            }
        }

        public RelayCommand CommandOpenLearnMoreWebsite { get; set; }

        public RelayCommand CommandSaveReport { get; private set; }
        public RelayCommand<object> CommandOpenDetailWindow { get; private set; }

        public RelayCommand CommandSelectFailures { get; private set; }
        public RelayCommand CommandSelectExclusions { get; private set; }
        public RelayCommand CommandSelectMigrated { get; private set; }
        public RelayCommand CommandSelectTotal { get; private set; }

        public MailboxReportViewModel(IDialogServiceEx serviceDialogs, MailboxReportDataFacade mailbox)
        {
            m_serviceDialogs = serviceDialogs;
            MailboxMigration = mailbox;
            // The caption is computed once here and does not follow later changes to the facade's
            // names.
            WindowCaption = FormatWindowCaption(mailbox);

            CommandSaveReport = new RelayCommand(OnCommandSaveReport);
            CommandOpenDetailWindow = new RelayCommand<object>(OnCommandOpenDetailWindow);
            // These handlers read SelectedFolder without a null check; with no folder selected the
            // exception is caught and only logged, so the list stays unchanged.
            CommandSelectFailures = new RelayCommand(() => { OnCommandSelectFailures(); });
            CommandSelectExclusions = new RelayCommand(() => { OnCommandSelectExclusions(); });
            CommandSelectMigrated = new RelayCommand(() => { OnCommandSelectMigrated(); });
            CommandSelectTotal = new RelayCommand(() => { OnCommandSelectTotal(); });
            CommandOpenLearnMoreWebsite = new RelayCommand(OnCommandOpenLearnMoreWebsite);
        }

        private void OnCommandOpenLearnMoreWebsite()
        {
            try
            {
                var helpConfig = C2WinUI.CHelpConfigLoader<HelpConfig>.Load();
                Process.Start(new ProcessStartInfo(helpConfig.UrlMailboxReport));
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
                // Defaults used when the argument is neither an exclusion nor a failure: the
                // dialog opens with empty text and the first row selected.
                string toDisplay = string.Empty;
                int itemToSelect = 0;

                BaseMigrationExclusion exc = selectedReason as BaseMigrationExclusion;
                if (exc != null)
                {
                    toDisplay = exc.Description;
                    // IndexOf returns -1 when the object is not in this folder's Exclusions list,
                    // for example after the folder selection changed.
                    itemToSelect = SelectedFolder.Exclusions.IndexOf(exc);
                }

                BaseMigrationFailure fai = selectedReason as BaseMigrationFailure;
                if (fai != null)
                {
                    toDisplay = fai.Description;
                    itemToSelect = SelectedFolder.Failures.IndexOf(fai);     
                }

                // Clamps a not-found result, so -1 becomes 0 and the first row is highlighted
                // instead of clearing the selection.
                if (itemToSelect == -1) itemToSelect = 0;

                // Moves the list highlight to the row whose details are shown before the modal
                // dialog opens.
                ReasonsListSelectedIndex = itemToSelect;                        

                ItemDetailViewModel vm = new ItemDetailViewModel(toDisplay);
                m_serviceDialogs.ShowDialog(vm);
            }
            catch (Exception uex)
            {
                CLogFile.Instance.LogException(uex);
                m_serviceDialogs.MessageBoxService.Show(uex, "No folders to select!");
            }
        }

        private void OnCommandSaveReport()
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Supported format (.csv)|*.csv"; // Filter files by extension
                saveFileDialog.DefaultExt = ".csv";  //Assign extension

                // ShowDialog returns a nullable bool; both false (cancel) and null end the command
                // without writing anything.
                if (saveFileDialog.ShowDialog() != true)
                    return;

                var csvGenerator = new ReportCsvGenerator();                
                // The whole CSV text is built in memory first, and WriteAllText then replaces any
                // existing file at the chosen path.
                System.IO.File.WriteAllText(saveFileDialog.FileName, csvGenerator.Proceed(MailboxMigration));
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

                // Wraps the migrated count in a single exclusion entry so it can be shown in the
                // same Reasons list as real exclusions and failures.
                List<BaseMigrationExclusion> rawReasons = new List<BaseMigrationExclusion>() {
                    new FolderMigrationExclusion(
                        SelectedFolder.MigratedItemCount, 
                        string.Format(Resources.IDS_MAILBOX_REPORT_FOLDER_MIGRATED_ITEMS, SelectedFolder.MigratedItemCount)
                        ) 
                };

                Reasons = rawReasons;
                ReasonsListSelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // Errors here are only logged; the user sees no message and Reasons keeps its
                // previous content.
                CLogFile.Instance.LogException(ex);
            }
        }

        private void OnCommandSelectTotal()
        {
            try
            {
                List<BaseMigrationExclusion> rawReasons = new List<BaseMigrationExclusion>() {
                    new FolderMigrationExclusion(
                        SelectedFolder.TotalItemCount, 
                        string.Format(Resources.IDS_MAILBOX_REPORT_FOLDER_TOTAL_ITEMS, SelectedFolder.TotalItemCount)
                    ) 
                };

                Reasons = rawReasons;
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
                // Assigns the folder's own list, not a copy, so Reasons reflects that list object.
                Reasons = SelectedFolder.Failures;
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
                Reasons = SelectedFolder.Exclusions;
                ReasonsListSelectedIndex = 0;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }            
        }

        private static string FormatWindowCaption(MailboxReportDataFacade facade)
        {
            string firstName = facade.FirstName;
            string lastName = facade.LastName;
            string sourceAddress = facade.SourceEmailAddress;

            // Uses the address-only title unless both names are present; for example firstName "A"
            // and lastName "" gives the plain title, while "A" and "B" give "A B" with the address
            // in the bracketed title.
            if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
            {
                return string.Format(Resources.IDS_MAILBOX_REPORTS_WINDOW_TITLE, sourceAddress);
            }

            return string.Format(Resources.IDS_MAILBOX_REPORTS_WINDOW_TITLE_BRACKETS, string.Join(" ", firstName, lastName), sourceAddress);            
        }

        /// <summary>
        /// Dialog and message box access, set once in the constructor and used by every command
        /// handler.
        /// </summary>
        private IDialogServiceEx m_serviceDialogs;
        private IEnumerable<object> m_reasons;
        private int m_iReasonsListSelectedIndex;
        private FolderMigrationStatistics m_selectedFolder;
    }
}
