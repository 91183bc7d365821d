/*
 * Lets the user pick an IMAP source connection for a migration job and import source mailboxes
 * from a CSV file into the job configuration's migration assignments. The constructor fills the
 * connection combo box with the registered IMAP source connections and preselects the
 * configuration's current source connection. Loading a CSV runs two dialogs, sets the mailbox
 * creation formats from the CSV columns, and warns about existing mailboxes that the new file
 * drops while they are still migrating. It then rebuilds the assignment list and refreshes the
 * counters, error rows and report visibility. Leaving the page checks the selection and mailbox
 * count, then writes the chosen connection back into the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Statistics;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Csv;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using ExchangeMigration.Console.Csv;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    internal class PageImapSourceMailboxesViewModel : PageMigrationJobConfiguration
    {
        #region Private Fields

        private readonly IMigrationExchangeService m_serviceExchange;
        private readonly IServiceConnections m_serviceConnections;
        /// <summary>
        /// Used to download per-mailbox migration statistics and handed to the manage-connections
        /// dialog.
        /// </summary>
        private IServiceMigrationJobs m_serviceMigrationJobs;
        /// <summary>
        /// Number of assignments produced by the last successful CSV load; OnPageLeaving accepts
        /// this as an alternative to existing assignments.
        /// </summary>
        private int m_nLoadedMailboxesCount;
        private int m_nMigrationAssignmentsCount;
        /// <summary>
        /// Both report visibilities start Hidden and only change after a CSV load succeeds.
        /// </summary>
        private Visibility m_visiblityReport = Visibility.Hidden;
        private Visibility m_visiblityErrorReport = Visibility.Hidden;
        private readonly ICertificateStore m_certificateStore;

        #endregion

        /// <summary>
        /// Set once from the constructor argument.
        /// </summary>
        public bool IsConnectionEditable { get; private set; }

        #region Events

        /// <summary>
        /// Raised after a load has replaced the assignments, error rows and empty-column list, but
        /// before the report visibilities are updated.
        /// </summary>
        public event EventHandler UsersLoadedEvent;

        #endregion

        /// <summary>
        /// Starts as the configuration's assignment count at construction; the CSV load updates
        /// LoadedMailboxesCount rather than this value.
        /// </summary>
        public int MigrationAssignmentsCount
        {
            get => m_nMigrationAssignmentsCount;
            set => SetProperty(ref m_nMigrationAssignmentsCount, value);
        }

        public int LoadedMailboxesCount
        {
            get => m_nLoadedMailboxesCount;
            private set => SetProperty(ref m_nLoadedMailboxesCount, value);
        }

        public Visibility ErrorReportControlsVisiblity
        {
            get => m_visiblityErrorReport;
            set => SetProperty(ref m_visiblityErrorReport, value);
        }

        public Visibility ReportControlsVisiblity
        {
            get => m_visiblityReport;
            set => SetProperty(ref m_visiblityReport, value);
        }

        /// <summary>
        /// Cleared and refilled in place on every load, so bound views keep the same collection
        /// instance.
        /// </summary>
        public ObservableList<CsvRowDescriptor> LoadingErrors { get; private set; }
        /// <summary>
        /// A plain List, so its in-place updates raise no change events of their own.
        /// </summary>
        public List<EnumCsvColumn> EmptyColumnsList { get; private set; }

        #region Views

        public ComboBoxViewModel ComboBoxViewModel { get; private set; }

        #endregion

        #region Commands

        public RelayCommand CommandLoadMailboxes { get; private set; }

        #endregion

        public PageImapSourceMailboxesViewModel(MigrationJobConfigurationImapModel configuration, bool bIsConnectionEditable,
            IMigrationExchangeService serviceExchange, IServiceConnections serviceConnections,
            IServiceMigrationJobs serviceMigrationJobs, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, ICertificateStore certificateStore)
            : base("Source mailboxes", configuration, serviceDialogs, serviceMessageBox)
        {
            Ensure.ParamNotNull(serviceConnections, nameof(serviceConnections));
            Ensure.ParamNotNull(serviceMigrationJobs, nameof(serviceMigrationJobs));
            Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_serviceExchange    = serviceExchange;
            m_serviceConnections = serviceConnections;
            m_serviceMigrationJobs = serviceMigrationJobs;
            m_certificateStore   = certificateStore;
            IsConnectionEditable = bIsConnectionEditable;
            EmptyColumnsList = new List<EnumCsvColumn>();

            // Assigning the backing fields directly skips SetProperty and its change notification
            // during construction.
            m_nLoadedMailboxesCount = 0;
            LoadingErrors           = new ObservableList<CsvRowDescriptor>();

            CommandLoadMailboxes = new RelayCommand(OnCommandLoadMailboxes);

            // Only source connections of type ImapConnection are offered; the add and manage
            // entries are wired to the command handlers below.
            var connectionsComboBoxViewModel = new ConnectionsComboBoxViewModel(serviceConnections.SourceConnections.OfType<ImapConnection>(), Properties.Resources.IDS_COMMAND_ADD_NEW_SOURCE_CONNECTION, Properties.Resources.IDS_COMMAND_MANAGE_SOURCE_CONNECTION)
                { CommandAddNewConnection = new RelayCommand(OnCommandAddConnection), CommandManageConnections = new RelayCommand(OnCommandManageConnections) };
            ComboBoxViewModel = connectionsComboBoxViewModel;

            // With no source connection in the configuration, the combo box starts with no
            // selection.
            if (configuration.SourceConnection != null)
            {
                connectionsComboBoxViewModel.SelectConnection(configuration.SourceConnection.ID);
            }

            m_nMigrationAssignmentsCount = configuration.MigrationAssignments.Count;
        }

        /// <summary>
        /// Returns true only when a connection is selected and there is at least one assignment or
        /// loaded mailbox; a validation failure is shown as a warning and the page stays open.
        /// </summary>
        public override bool OnPageLeaving()
        {
            try
            {
                if (ComboBoxViewModel.SelectedItem == null)
                {
                    string strMessage = string.Format(Properties.Resources.IDS_JOB_WIZARD_NO_SOURCE_SERVER_SELECTED, "IMAP");
                    // Answering Yes opens the add-connection wizard, but the method still returns
                    // false, so the user stays on the page and must leave again.
                    var result = ServiceMessageBox.ShowWarning(strMessage, MessageBoxButton.YesNoCancel);
                    if (result == MessageBoxResult.Yes)
                    {
                        OnCommandAddConnection();
                    }
                    return false;
                }

                // Example: a new job whose configuration has no assignments and no CSV loaded yet
                // has both counts at 0 and is rejected here.
                if (Configuration.MigrationAssignments.Count  == 0 && LoadedMailboxesCount == 0)
                {
                    throw new Exceptions.UserInputValidationException(Properties.Resources.IDS_JOB_WIZARD_LOAD_MAILBOXES_NO_MAILBOX);
                }

                var connection = ComboBoxViewModel.SelectedItem as ComboBoxItemConnectionModel;
                // Looks the connection up again by ID in the service, so the stored value is null
                // if that ID is no longer registered.
                Configuration.SourceConnection = m_serviceConnections.SourceConnections.FirstOrDefault(x => x.ID == connection.ConnectionID);

                return true;
            }
            catch (Exceptions.UserInputValidationException ex)
            {
                ServiceMessageBox.ShowWarning(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Availability flags and the email, UPN and display-name placeholder formats are chosen
        /// from which name columns the CSV has. Example: FirstName and LastName without DisplayName
        /// gives PlaceholderFirstLetterFirstName, ".", PlaceholderLastName, "@",
        /// PlaceholderTargetDomain for email and UPN, and FirstName, " ", LastName for display
        /// names.
        /// </summary>
        private void RefreshMailboxCreationFormats(IEnumerable<MailboxGridColumns> columns)
        {
            MailboxCreationSettings mailboxSettings = Configuration.MailboxCreationSettings;
            mailboxSettings.IsFirstNameAvailable = columns.Contains(MailboxGridColumns.FirstName);
            mailboxSettings.IsLastNameAvailable = columns.Contains(MailboxGridColumns.LastName);
            mailboxSettings.IsDisplayNameAvailable = columns.Contains(MailboxGridColumns.DisplayName);

            // Both name columns are required; a CSV with only one of them takes the else branch.
            if (columns.Contains(MailboxGridColumns.FirstName) && columns.Contains(MailboxGridColumns.LastName))
            {
                mailboxSettings.EmailFormat = new PlaceholderEmail(new PlaceholdersCollection()
                {
                    new PlaceholderFirstLetterFirstName(),
                    new PlaceholderExactText("."),
                    new PlaceholderLastName(),
                    new PlaceholderExactText("@"),
                    new PlaceholderTargetDomain(),
                });
                mailboxSettings.UserPrincipalNameFormat = new PlaceholderEmail(new PlaceholdersCollection()
                {
                    new PlaceholderFirstLetterFirstName(),
                    new PlaceholderExactText("."),
                    new PlaceholderLastName(),
                    new PlaceholderExactText("@"),
                    new PlaceholderTargetDomain()
                });

                if (columns.Contains(MailboxGridColumns.DisplayName))
                {
                    mailboxSettings.DisplayNameFormat = new PlaceholderDisplayName(new[] { new PlaceholderCreateExactDisplayName() });
                }
                else
                {
                    mailboxSettings.DisplayNameFormat = new PlaceholderDisplayName(new PlaceholdersCollection()
                    {
                        new PlaceholderFirstName(),
                        new PlaceholderExactText(" "),
                        new PlaceholderLastName()
                    });
                }
            }
            else
            {
                // Without both name columns, email and UPN are built from
                // PlaceholderCreateExactEmail plus "@" and the target domain.
                if (columns.Contains(MailboxGridColumns.DisplayName))
                {
                    mailboxSettings.EmailFormat = new PlaceholderEmail(new List<IPlaceholder>() { new PlaceholderCreateExactEmail(), new PlaceholderExactText("@"), new PlaceholderTargetDomain() });
                    mailboxSettings.UserPrincipalNameFormat = new PlaceholderEmail(new List<IPlaceholder>() { new PlaceholderCreateExactEmail(), new PlaceholderExactText("@"), new PlaceholderTargetDomain() });
                    mailboxSettings.DisplayNameFormat = new PlaceholderDisplayName(new[] { new PlaceholderCreateExactDisplayName() });
                }
                else
                {
                    // With no DisplayName column either, the display name uses the same
                    // placeholder sequence as the email.
                    mailboxSettings.EmailFormat = new PlaceholderEmail(new List<IPlaceholder>() { new PlaceholderCreateExactEmail(), new PlaceholderExactText("@"), new PlaceholderTargetDomain() });
                    mailboxSettings.UserPrincipalNameFormat = new PlaceholderEmail(new List<IPlaceholder>() { new PlaceholderCreateExactEmail(), new PlaceholderExactText("@"), new PlaceholderTargetDomain() });
                    mailboxSettings.DisplayNameFormat = new PlaceholderDisplayName(new List<IPlaceholder>() { new PlaceholderCreateExactEmail(), new PlaceholderExactText("@"), new PlaceholderTargetDomain() });
                }
            }
        }

        #region Commands

        /// <summary>
        /// Loads mailbox data from CSV file 
        /// </summary>
        private void OnCommandLoadMailboxes()
        {
            try
            {
                OpenFileDialogViewModel openFileDialog = new OpenFileDialogViewModel("Supported format (.csv)|*.csv", ".csv");
                // Cancelling either dialog returns before anything in the configuration changes.
                if (false == ServiceDialogs.ShowDialog(openFileDialog))
                {
                    return;
                }

                CsvImapUsersLoaderViewModel csvFIleViewModel = new CsvImapUsersLoaderViewModel(openFileDialog.FileName, ServiceDialogs as IDialogServiceEx);
                if (false == ServiceDialogs.ShowDialog(csvFIleViewModel))
                {
                    return;
                }

                // Formats are rewritten before parsing, so they stay changed even if parsing below
                // throws.
                RefreshMailboxCreationFormats(csvFIleViewModel.ColumnsInCsv);

                CsvImapUsersLoader csvImapUsersLoader = new CsvImapUsersLoader(csvFIleViewModel.CsvParsingSettings);

                csvImapUsersLoader.ParseCsvFile();
                var currentMigrationData = csvImapUsersLoader.Mailboxes.Values;
                // The progress check keys existing assignments by SourceName and compares them
                // with the CSV email addresses. Duplicate source names make ToDictionary throw,
                // and the catch below shows the error.
                FindMailboxesInProgressState(Configuration.MigrationAssignments.ToDictionary(x => x.MigrationSource.SourceName, x => x.AssignmentID),
                    currentMigrationData.Select(x => x.EmailAddress));
                var migrainAssignmentlist = new List<MigrationAssignment>();

                // Only assignments whose target is not MigrationTargetNone are reused, indexed by
                // SourceID; a duplicate SourceID among them throws.
                var existingIds = Configuration.MigrationAssignments.Where(item => !(item.MigrationTarget is MigrationTargetNone)).ToDictionary(item => item.MigrationSource.SourceID);
                // A reused assignment keeps its ID and target and receives the new source; others
                // get a fresh Guid. Example: existing A (SourceID 1, target set) and B (SourceID
                // 2, MigrationTargetNone) with CSV rows for 1 and 3 give A updated plus a new
                // assignment for 3, and B is dropped.
                foreach (var sourceMailbox in currentMigrationData)
                {
                    MigrationAssignment assignment;
                    if (existingIds.TryGetValue(sourceMailbox.SourceID, out assignment))
                    {
                        assignment.MigrationSource = sourceMailbox;
                    }
                    else
                    {
                        assignment = new MigrationAssignment(Guid.NewGuid(), sourceMailbox);
                    }
                    migrainAssignmentlist.Add(assignment);
                }

                // Assignments for mailboxes absent from the CSV are removed here, after the user
                // has only been informed about in-progress ones.
                Configuration.MigrationAssignments.Clear();
                Configuration.MigrationAssignments.AddRange(migrainAssignmentlist);

                LoadedMailboxesCount = migrainAssignmentlist.Count;

                LoadingErrors.Clear();
                LoadingErrors.AddRange(csvImapUsersLoader.UsersWithErrors);

                EmptyColumnsList.Clear();
                EmptyColumnsList.AddRange(csvImapUsersLoader.EmptyColumnsList);

                if (UsersLoadedEvent != null)
                    UsersLoadedEvent(this, EventArgs.Empty);

                ReportControlsVisiblity = Visibility.Visible;
                // Collapsed rather than Hidden, so the error area takes no layout space when the
                // load had no row errors.
                ErrorReportControlsVisiblity = LoadingErrors.Any() ? Visibility.Visible : Visibility.Collapsed;

                // Notifies bindings generally, which also covers EmptyColumnsList and the count
                // changes made in place above.
                OnAnyPropertyChanged();
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user; steps already completed, such as the format
                // change, are not rolled back.
                ServiceMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Opens ADD NEW IMAP CONNECTION wizard
        /// </summary>
        private void OnCommandAddConnection()
        {
            try
            {
                // The wizard starts from a fresh, empty ImapConnection.
                var vm = new DlgImapConnectionWizardViewModel(new ImapConnection(), ServiceDialogs, ServiceMessageBox);
                if (false == ServiceDialogs.ShowDialog(vm))
                {
                    return;
                }

                ImapConnection connection = vm.ServerConnection as ImapConnection;
                // A cancelled wizard or a result that is not an ImapConnection leaves everything
                // unchanged.
                if(connection == null)
                {
                    return;
                }

                // The new connection is registered with the service and appended to the combo box,
                // but it is not selected.
                m_serviceConnections.RegisterSourceConnection(connection);
                // push connection to combo box
                var item = new ComboBoxItemConnectionModel(connection);
                ComboBoxViewModel.AddItem(item);
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex);
            }
        }

        private void OnCommandManageConnections()
        {
            try
            {
                IEnumerable<Connection> connections = m_serviceConnections.SourceConnections;
                // All source connections are passed to the dialog, not just IMAP ones, so editing
                // covers every source type.
                var vm = new DlgManageSourceConnectionsViewModel(connections, m_serviceExchange, ServiceDialogs as IDialogServiceEx, m_serviceMigrationJobs, m_certificateStore, false);
                if (false == ServiceDialogs.ShowDialog(vm))
                {
                    return;
                }

                // The dialog's list replaces the service's source connections; the combo box is
                // rebuilt with only the IMAP ones, which drops the previous selection unless it is
                // selected again below.
                connections = vm.Connections.Select(connection => connection.Data);
                m_serviceConnections.ReloadSourceConnections(connections);
                ComboBoxViewModel.ReloadItems(connections.OfType<ImapConnection>().Select( connection => new ComboBoxItemConnectionModel(connection)));

                if(vm.SelectedConnection == null)
                {
                    return;
                }

                // A non-IMAP connection chosen in the dialog is not selected, because the combo
                // box does not list it.
                if (vm.SelectedConnection.Data is ImapConnection)
                {
                    SelectConnection(vm.SelectedConnection.Data.ID);
                }
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Selects the first combo box item whose ConnectionID matches; if none matches, the
        /// current selection is kept.
        /// </summary>
        protected void SelectConnection(Guid connectionId)
        {
            var itemToSelect = ComboBoxViewModel.Items.
                Where(item => (item as ComboBoxItemConnectionModel).ConnectionID == connectionId).
                FirstOrDefault();
            if (itemToSelect != null)
            {
                ComboBoxViewModel.SelectedItem = itemToSelect;
            }
        }
        #endregion

        /// <summary>
        /// Informs the user, without blocking the load, about existing mailboxes that the new CSV
        /// omits and that are still migrating. Example: current {a: g1, b: g2} and a CSV containing
        /// only a means only g2's statistics are fetched, and b is listed if its status is
        /// InProgress or FinalSyncInProgress.
        /// </summary>
        private void FindMailboxesInProgressState(IDictionary<string, Guid> currentIDs,
            IEnumerable<string> loadedEmailAddresses)
        {
            var mailBoxesInProgressList = new List<string>();
            // Works on a copy so the caller's dictionary is untouched; the copy uses the default,
            // case-sensitive string comparer.
            var addressesToRemoveFromDictionary = new Dictionary<string, Guid>(currentIDs);


            foreach (string address in loadedEmailAddresses)
            {
                addressesToRemoveFromDictionary.Remove(address);
            }

            foreach (var kvp in addressesToRemoveFromDictionary)
            {
                // One statistics download per omitted mailbox; a failure here propagates to the
                // load command's catch and aborts the import.
                var stat = m_serviceMigrationJobs.DownloadMigrationMailboxStatistics(Configuration.MigrationJobID, kvp.Value);
                if (stat.Condition.Status == MigrationStatus.InProgress || stat.Condition.Status == MigrationStatus.FinalSyncInProgress)
                {
                    mailBoxesInProgressList.Add(kvp.Key);
                }
            }

            if (!mailBoxesInProgressList.Any())
                return;

            // Shown with only an OK button, so the user cannot cancel the import from this dialog.
            DlgListMessageBoxViewModel listMessageBox = new DlgListMessageBoxViewModel(Console.Properties.Resources.IDS_JOB_WIZARD_IMPORT_MAILBOXES_REMOVE_EXISTS_QUESTION, mailBoxesInProgressList, MessageBoxButton.OK);
            ServiceDialogs.ShowDialog(listMessageBox);

        }
    }
}
