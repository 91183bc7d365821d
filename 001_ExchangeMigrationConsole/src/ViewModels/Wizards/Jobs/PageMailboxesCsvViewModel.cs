/*
 * Drives the "Mailboxes" page of the migration job wizard: the user picks a source and a target
 * connection and imports mailbox migration assignments from a CSV file. Source connections are
 * filtered by whether the source is on-premises, by the job's UseNoDomain value and by the archive
 * migration flag. Target connections are limited to EwsConnection. The add and manage commands
 * open dialogs, push the results back into the connections service and rebuild the combo boxes. A
 * CSV load merges the parsed assignments into the configuration, and OnPageLeaving blocks
 * navigation until both connections and at least one assignment exist, then writes the chosen
 * connections into the configuration.
 */
#region Using References
using C2Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using C2ExchangeMigration.Common.Services;
using ExchangeMigration.Console.Csv;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.ViewModels.Csv;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
#endregion
namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    /// <summary>
    /// Wizard page view model built on PageMigrationJobConfiguration. The flags passed to the
    /// constructor (on-premises source, connection editable) stay fixed for the lifetime of the
    /// page.
    /// </summary>
    class PageMailboxesCsvViewModel : PageMigrationJobConfiguration
    {
        #region Public Properties

        public ConnectionsComboBoxViewModel SourceConnectionsComboBox { get; private set; }

        public ConnectionsComboBoxViewModel TargetConnectionsComboBox { get; private set; }

        /// <summary>
        /// Set once in the constructor. Its only use here is to refuse turning IsRemoveNotImported
        /// on.
        /// </summary>
        public bool IsConnectionEditable { get; private set; }

        /// <summary>
        /// Captured once from Configuration.MigrationAssignments in the constructor, so it does not
        /// follow later CSV loads.
        /// </summary>
        public int MigrationAssignmentsCount { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Starts Hidden. The first completed CSV load switches it to Visible or Collapsed,
        /// depending on whether any rows failed.
        /// </summary>
        private Visibility m_visiblityErrorReport = Visibility.Hidden;

        /// <summary>
        /// Loaded mailboxes count value.
        /// </summary>
        private int m_nLoadedMailboxesCount;

        /// <summary>
        /// Gets LoadedMailboxesCount value.
        /// </summary>
        public int LoadedMailboxesCount
        {
            get
            {
                return m_nLoadedMailboxesCount;
            }

            private set
            {
                SetProperty(ref m_nLoadedMailboxesCount, value);
            }
        }

        /// <summary>
        /// Report controls visiblity value.
        /// </summary>
        private Visibility m_reportControlsVisiblity;

        /// <summary>
        /// Gets ReportControlsVisiblity value.
        /// </summary>
        public Visibility ReportControlsVisiblity
        {
            get
            {
                return m_reportControlsVisiblity;
            }

            set
            {
                SetProperty(ref m_reportControlsVisiblity, value);
            }
        }

        private readonly Services.IServiceConnections m_serviceConnections;
        private readonly Services.IServiceMigrationJobs m_serviceMigrationJobs;
        /// <summary>
        /// RelayCommand member variable.
        /// </summary>
        private RelayCommand m_commandLoadMailboxes;

        /// <summary>
        /// Gets CommandLoadMailboxes value.
        /// </summary>
        public RelayCommand CommandLoadMailboxes
        {
            get
            {
                return m_commandLoadMailboxes;
            }

            private set
            {
                m_commandLoadMailboxes = value;
            }
        }
        /// <summary>
        /// Gets LoadingErrors value.
        /// </summary>
        public ObservableList<CsvMailboxRowDescriptor> LoadingErrors { get; private set; }
        /// <summary>
        /// Loading problems text value.
        /// </summary>
        private string m_LoadingProblemsText;

        /// <summary>
        /// Gets LoadingProblemsText value.
        /// </summary>
        public string LoadingProblemsText
        {
            get
            {
                return m_LoadingProblemsText;
            }

            set
            {
                base.SetProperty(ref m_LoadingProblemsText, value);
            }
        }

        /// <summary>
        /// Error report controls visiblity text value.
        /// </summary>
        public Visibility ErrorReportControlsVisiblity
        {
            get
            {
                return m_visiblityErrorReport;
            }

            set
            {
                SetProperty(ref m_visiblityErrorReport, value);
            }
        }

        #region Options

        private readonly IMigrationExchangeService m_serviceExchange;
        private readonly ICertificateStore m_certificateStore;
        private MigrationJobConfigurationModel m_configuration;

        /// <summary>
        /// Chooses between on-premises Exchange/MAPI source handling and Office 365 source handling
        /// in the add, manage and reload methods.
        /// </summary>
        private readonly bool m_bSourceIsOnPrem;

        /// <summary>
        /// Remove not imported value.
        /// </summary>
        private bool m_IsRemoveNotImported;

        /// <summary>
        /// Inherited also remove mailboxes which was not imported
        /// </summary>
        public bool IsRemoveNotImported
        {
            get
            {
                return m_IsRemoveNotImported;
            }

            set
            {
                // Returning early on an unchanged value keeps the info message below from
                // appearing when the same value is bound again.
                if (value == m_IsRemoveNotImported)
                {
                    return;
                }

                bool bConnectionEditable = IsConnectionEditable;
                // Only switching the option on is refused when connections are not editable;
                // switching it off always goes through.
                if (value && !bConnectionEditable == true)
                {
                    ServiceMessageBox.ShowInfo(Resources.IDS_MSG_OPTION_NOT_EDITABLE_ON_JOB_STARTED);
                    return;
                }

                SetProperty(ref m_IsRemoveNotImported, value);
            }
        }
        #endregion
        #endregion

        #region Constructor
        public PageMailboxesCsvViewModel(bool bSourceIsOnPrem,
            IMigrationExchangeService serviceExchange,
            bool bIsConnectionEditable,
            IServiceMigrationJobs serviceMigrationJobs, 
            Services.IServiceConnections serviceConnections,
            ICertificateStore certificateStore,
            MigrationJobConfigurationModel configuration,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox) : base("Mailboxes",
            configuration,
            serviceDialogs,
            serviceMessageBox)
        {
            Ensure.ParamNotNull(serviceConnections, nameof(serviceConnections));
            Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            Ensure.ParamNotNull(serviceMigrationJobs, nameof(serviceMigrationJobs));
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));
            Ensure.ParamNotNull(configuration, nameof(configuration));

            IsConnectionEditable = bIsConnectionEditable;

            m_bSourceIsOnPrem = bSourceIsOnPrem;
            m_serviceExchange = serviceExchange;
            m_serviceMigrationJobs = serviceMigrationJobs;
            m_serviceConnections = serviceConnections;
            m_certificateStore = certificateStore;
            m_configuration = configuration;

            //// Setup fields
            SourceConnectionsComboBox = new ConnectionsComboBoxViewModel(Resources.IDS_COMMAND_ADD_NEW_SOURCE_CONNECTION, Resources.IDS_COMMAND_MANAGE_SOURCE_CONNECTION);
            // The target list is seeded from the service with EwsConnection entries only. The
            // source list starts empty and is filled by ReloadComboBoxSourceConnections below.
            TargetConnectionsComboBox = new ConnectionsComboBoxViewModel(
                serviceConnections.TargetConnections.OfType<EwsConnection>(),
                Resources.IDS_COMMAND_ADD_NEW_TARGET_CONNECTION,
                Resources.IDS_COMMAND_MANAGE_TARGET_CONNECTION);

            // Register handling
            SourceConnectionsComboBox.CommandAddNewConnection = new RelayCommand(OnCommandAddSourceConnection);
            SourceConnectionsComboBox.CommandManageConnections = new RelayCommand(OnCommandManageSourceConnections);
            TargetConnectionsComboBox.CommandAddNewConnection = new RelayCommand(OnCommandAddTargetConnection);
            TargetConnectionsComboBox.CommandManageConnections = new RelayCommand(OnCommandManageTargetConnections);

            // Register handling
            CommandLoadMailboxes = new RelayCommand(OnCommandLoadMailboxes);
            // Loading errors list is created
            LoadingErrors = new ObservableList<CsvMailboxRowDescriptor>();
            // Recomputes the summary text after every change to the error list. A single failed
            // row selects the singular resource; for example, three failed rows pass 3 into the
            // plural format string.
            LoadingErrors.CollectionChanged += (sender, e) =>
            {
                if (LoadingErrors == null || LoadingErrors.Count == 0)
                {
                    LoadingProblemsText = string.Empty;
                }

                if (LoadingErrors.Count == 1)
                {
                    LoadingProblemsText = Resources.IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_FAILED_MAILBOX;
                }
                else
                {
                    LoadingProblemsText = string.Format(Resources.IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_FAILED_MAILBOXES, LoadingErrors.Count);
                }
            };

            // Source items are loaded before the configured connections are selected, so the
            // selection calls below have items to match against.
            ReloadComboBoxSourceConnections();

            if (configuration.TargetConnection != null)
            {
                TargetConnectionsComboBox.SelectConnection(configuration.TargetConnection.ID);
            }

            if (configuration.SourceConnection != null)
            {
                SourceConnectionsComboBox.SelectConnection(configuration.SourceConnection.ID);
            }

            // Reads the base class Configuration property, which is the same object the merge in
            // OnCommandLoadMailboxes rewrites.
            MigrationAssignmentsCount = Configuration.MigrationAssignments.Count;
            // Assigned to the field directly, so no property change is raised during construction.
            m_reportControlsVisiblity = Visibility.Collapsed;
            Description = string.Format(Resources.IDS_JOB_TAB_MAILBOXES_DESCRIPTION, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
        }

        /// <summary>
        /// The source filter depends on UseNoDomain. While it has a value, the list is rebuilt on
        /// every entry and the configured source connection is selected again. When it is null, the
        /// list built earlier is left as it is.
        /// </summary>
        public override void OnPageEntered()
        {
            if(m_configuration.UseNoDomain.HasValue)
            {
                ReloadComboBoxSourceConnections();
                if (m_configuration.SourceConnection != null)
                {
                    SourceConnectionsComboBox.SelectConnection(m_configuration.SourceConnection.ID);
                }
            }

            base.OnPageEntered();
        }

        /// <summary>
        /// Runs three checks in order: source selected, target selected, assignments present. Each
        /// failing check returns false so the wizard stays on the page; a Yes answer also opens the
        /// matching add or load dialog. Only when all three pass are the selected combo items
        /// resolved to connection objects by ID and stored in Configuration.
        /// </summary>
        public override bool OnPageLeaving()
        {
            if (SourceConnectionsComboBox.SelectedItem == null)
            {
                if (MessageBoxResult.Yes == ServiceMessageBox.ShowWarning(string.Format(Resources.IDS_JOB_WIZARD_NO_SOURCE_SERVER_SELECTED, "Exchange"), MessageBoxButton.YesNoCancel))
                {
                    OnCommandAddSourceConnection();
                }

                return false;
            }

            if (TargetConnectionsComboBox.SelectedItem == null)
            {
                if (MessageBoxResult.Yes == ServiceMessageBox.ShowWarning(string.Format(Resources.IDS_JOB_WIZARD_NO_TARGET_SERVER_SELECTED, "Exchange"), MessageBoxButton.YesNoCancel))
                {
                    OnCommandAddTargetConnection();
                }

                return false;
            }

            // Environment.NewLine is passed as the format argument, so the resource text can place
            // a line break.
            if (Configuration.MigrationAssignments.Count == 0)
            {
                if (MessageBoxResult.Yes == ServiceMessageBox.ShowWarning(string.Format(Resources.IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_NO_MAILBOXES_IMPORTED, Environment.NewLine), MessageBoxButton.YesNoCancel))
                {
                    OnCommandLoadMailboxes();
                }

                return false;
            }

            ComboBoxItemConnectionModel connectionSource = SourceConnectionsComboBox.SelectedItem as ComboBoxItemConnectionModel;
            // Configuration.SourceConnection and TargetConnection are written only here, when the
            // user leaves the page with valid selections.
            Configuration.SourceConnection = m_serviceConnections.SourceConnections.FirstOrDefault(x => x.ID == connectionSource.ConnectionID);

            ComboBoxItemConnectionModel connectionTarget = TargetConnectionsComboBox.SelectedItem as ComboBoxItemConnectionModel;
            Configuration.TargetConnection = m_serviceConnections.TargetConnections.FirstOrDefault(x => x.ID == connectionTarget.ConnectionID);
            return base.OnPageLeaving();
        }


        /// <summary>
        /// On-premises sources use the Exchange source wizard, whose second argument is false when
        /// the job migrates archive mailboxes, and a null UseNoDomain is passed as false. Other
        /// sources use the Office 365 wizard with a new connection. Cancelling the dialog changes
        /// nothing.
        /// </summary>
        private void OnCommandAddSourceConnection()
        {
            try
            {
                DlgConnectionWizardViewModel dlg = null;
                if (m_bSourceIsOnPrem)
                {
                    dlg = new DlgSourceExchangeConnectionWizardViewModel(true,
                            !m_configuration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes),
                            m_serviceExchange,
                            ServiceDialogs,
                            ServiceMessageBox,
                            m_configuration.UseNoDomain ?? false);
                }
                else
                {
                    dlg = new DlgOffice365ConnectionWizardViewModel(new Office365Connection(),
                                                    m_serviceExchange,
                                                    ServiceDialogs,
                                                    ServiceMessageBox,
                                                    m_certificateStore);
                }

                if (ServiceDialogs.ShowDialog(dlg) != true)
                {
                    return;
                }

                // The new connection is registered with the service before the UseNoDomain check.
                // A mismatching connection therefore stays registered but is not added to this
                // page's list.
                m_serviceConnections.RegisterSourceConnection(dlg.ServerConnection);
                if (m_bSourceIsOnPrem && m_configuration.UseNoDomain != dlg.ServerConnection.UseNoDomain)
                {
                    ServiceMessageBox.ShowWarning(GetMessageCannotSelectConnectionForUseDomainOption());
                }
                else
                {
                    SourceConnectionsComboBox.AddItem(new ComboBoxItemConnectionModel(dlg.ServerConnection));
                }
            }
            catch (Exception exception)
            {
                // Any exception from building or showing the dialog is reported in a message box
                // instead of propagating to the command.
                ServiceMessageBox.Show(exception, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// The two branches differ only in the last argument: Office 365 sources always pass false,
        /// and on-premises sources pass the job's UseNoDomain with null treated as false.
        /// </summary>
        private void OnCommandManageSourceConnections()
        {
            try
            {
                DlgManageSourceConnectionsViewModel dlg = null;
                if (m_bSourceIsOnPrem)
                {
                    dlg = new DlgManageSourceConnectionsViewModel(m_serviceConnections.SourceConnections,
                        m_serviceExchange,
                        ServiceDialogs as IDialogServiceEx,
                        m_serviceMigrationJobs,
                        m_certificateStore,
                        m_configuration.UseNoDomain ?? false);
                }
                else
                {
                    dlg = new DlgManageSourceConnectionsViewModel(m_serviceConnections.SourceConnections,
                                                        m_serviceExchange,
                                                        ServiceDialogs as IDialogServiceEx,
                                                        m_serviceMigrationJobs,
                                                        m_certificateStore,
                                                        false);
                }

                if (ServiceDialogs.ShowDialog(dlg) != true)
                {
                    return;
                }

                // The dialog's full list replaces the service's source connections. The combo box
                // is then rebuilt through the same filter, so connections that do not fit this job
                // disappear from it.
                IEnumerable<Connection> connections = dlg.Connections.Select(element => element.Data);
                m_serviceConnections.ReloadSourceConnections(connections);
                ReloadComboBoxSourceConnections();

                if (dlg.SelectedConnection == null)
                {
                    return;
                }

                // The dialog's selection is applied only when its type fits the source kind.
                // On-premises MAPI connections in an archive migration go to
                // CheckConnectionMatchArchiveMailboxes. Other on-premises ones must match the
                // job's UseNoDomain exactly or a warning is shown. Office 365 connections are
                // selected only for a cloud source. Any other type is ignored.
                if (m_bSourceIsOnPrem && (dlg.SelectedConnection.Data is MapiConnection || dlg.SelectedConnection.Data is ExchangeConnection))
                {
                    if(m_configuration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes) && dlg.SelectedConnection.Data is MapiConnection)
                    {
                        CheckConnectionMatchArchiveMailboxes(m_configuration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes), dlg.SelectedConnection.Data);
                    }
                    else if (dlg.SelectedConnection.Data.UseNoDomain == m_configuration.UseNoDomain)
                    {
                        SelectConnection(dlg.SelectedConnection.Data.ID);
                    }
                    else
                    {
                        ServiceMessageBox.ShowWarning(GetMessageCannotSelectConnectionForUseDomainOption());
                    }
                }
                else if (!m_bSourceIsOnPrem && dlg.SelectedConnection.Data is Office365Connection)
                {
                    SelectConnection(dlg.SelectedConnection.Data.ID);
                }
            }
            catch (Exception exception)
            {
                ServiceMessageBox.Show(exception, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// A null UseNoDomain counts as false here, so the in-domain message is chosen.
        /// </summary>
        private string GetMessageCannotSelectConnectionForUseDomainOption()
        {
            if (m_configuration.UseNoDomain.GetValueOrDefault())
            {
                return Resources.IDS_MSG_JOB_CANNOT_SELECT_CONNECTION_IF_JOB_OUTSIDE_DOMAIN;
            }
            else
            {
                return Resources.IDS_MSG_JOB_CANNOT_SELECT_CONNECTION_IF_JOB_IN_DOMAIN;
            }
        }

        /// <summary>
        /// Starts the wizard from EwsConnection.CreateDefault(). On OK, the connection is
        /// registered with the service and appended to the target list. Unlike the source side,
        /// there is no UseNoDomain filter.
        /// </summary>
        private void OnCommandAddTargetConnection()
        {
            try
            {
                DlgTargetExchangeConnectionWizardViewModel dlg = new DlgTargetExchangeConnectionWizardViewModel(EwsConnection.CreateDefault(),
                                                        m_serviceExchange,
                                                        ServiceDialogs,
                                                        ServiceMessageBox,
                                                        m_certificateStore);

                if (ServiceDialogs.ShowDialog(dlg) != true)
                {
                    return;
                }

                m_serviceConnections.RegisterTargetConnection(dlg.ServerConnection as EwsConnection);
                TargetConnectionsComboBox.AddItem(new ComboBoxItemConnectionModel(dlg.ServerConnection));
            }
            catch (Exception exception)
            {
                ServiceMessageBox.Show(exception, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandManageTargetConnections()
        {
            try
            {
                DlgManageTargetConnectionsViewModel dlg = new DlgManageTargetConnectionsViewModel(m_serviceConnections.TargetConnections,
                                                        m_serviceExchange,
                                                        ServiceDialogs,
                                                        ServiceMessageBox,
                                                        m_certificateStore);

                if (ServiceDialogs.ShowDialog(dlg) != true)
                {
                    return;
                }

                // Only EwsConnection entries from the dialog are kept. The same sequence feeds
                // both the service reload and the rebuilt combo items.
                IEnumerable<EwsConnection> connections = dlg.Connections.Select(element => element.Data).OfType<EwsConnection>();

                m_serviceConnections.ReloadTargetConnections(connections);
                TargetConnectionsComboBox.ReloadItems(connections.Select(x => new ComboBoxItemConnectionModel(x)));

                // Selection is applied only when the dialog returned one, and
                // SelectTargetConnection leaves the current choice unchanged if the ID is not
                // among the rebuilt items.
                if (dlg.SelectedConnection != null)
                {
                    SelectTargetConnection(dlg.SelectedConnection.Data.ID);
                }
            }
            catch (Exception exception)
            {
                ServiceMessageBox.Show(exception, Resources.IDS_EXCEPTION_FAILED_CONNECTION_MANAGE);
            }
        }

        /// <summary>
        /// When UseNoDomain is true, an on-premises source lists only Exchange connections whose
        /// UseNoDomain is true. Otherwise it lists MAPI connections (skipped for archive
        /// migrations) plus Exchange connections whose UseNoDomain equals false. The lifted
        /// comparison false == c.UseNoDomain is false when c.UseNoDomain is null, so an Exchange
        /// connection with a null UseNoDomain appears in neither case. Cloud sources list only
        /// Office365Connection entries.
        /// </summary>
        private void ReloadComboBoxSourceConnections()
        {
            if (m_bSourceIsOnPrem)
            {
                List<Connection> sourceConnections = new List<Connection>();
                if (m_configuration.UseNoDomain.GetValueOrDefault())
                {
                    sourceConnections.AddRange(m_serviceConnections.SourceConnections.OfType<ExchangeConnection>().Where(c => c.UseNoDomain.GetValueOrDefault()));
                }
                else
                {
                    if (!m_configuration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes))
                    {
                        sourceConnections.AddRange(m_serviceConnections.SourceConnections.OfType<MapiConnection>());
                    }
                    sourceConnections.AddRange(m_serviceConnections.SourceConnections.OfType<ExchangeConnection>().Where(c => false == c.UseNoDomain));
                }

                SourceConnectionsComboBox.ReloadConnections(sourceConnections);
            }
            else
            {
                SourceConnectionsComboBox.ReloadConnections(m_serviceConnections.SourceConnections.OfType<Office365Connection>());
            }
        }

        /// <summary>
        /// Looks up a source combo item by connection ID. When no item matches, the previous
        /// selection is kept, so a connection filtered out of the list cannot be selected.
        /// </summary>
        private void SelectConnection(Guid connectionId)
        {
            ComboBoxItemModel connectionItem = SourceConnectionsComboBox.Items.OfType<ComboBoxItemConnectionModel>()
                .Where(item => item.ConnectionID == connectionId)
                .FirstOrDefault();

            if (connectionItem != null)
            {
                SourceConnectionsComboBox.SelectedItem = connectionItem;
            }
        }

        private void SelectTargetConnection(Guid connectionId)
        {
            ComboBoxItemModel connectionItem = TargetConnectionsComboBox.Items.OfType<ComboBoxItemConnectionModel>()
                .Where(item => item.ConnectionID == connectionId)
                .FirstOrDefault();

            if (connectionItem != null)
            {
                TargetConnectionsComboBox.SelectedItem = connectionItem;
            }
        }

        /// <summary>
        /// Executes load mailboxes command.
        /// </summary>
        private void OnCommandLoadMailboxes()
        {
            try
            {
                // Create open file dilog view model and show it on service dialogs
                OpenFileDialogViewModel dlgViewModel
                    = new OpenFileDialogViewModel
                    ("Supported format (.csv)|*.csv", ".csv");

                if (ServiceDialogs.ShowDialog(dlgViewModel) != true)
                {
                    return;
                }

                // The CSV is expected to carry archive mailbox data only when the job migrates
                // both primary and archive mailboxes.
                bool bIsCsvWithArchiveMailbox = Configuration.MigrationType.HasFlag(MigrationType.PrimaryMailboxes) && Configuration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes);
                // Create csv parsing settings model
                CsvExchangeMailboxesLoaderViewModel csvMailboxLoaderVM
                    = new CsvExchangeMailboxesLoaderViewModel(dlgViewModel.FileName,
                                                                ServiceDialogs as IDialogServiceEx, 
                                                                bIsCsvWithArchiveMailbox);

                if (ServiceDialogs.ShowDialog(csvMailboxLoaderVM) != true)
                {
                    return;
                }

                // create mailboxes csv loader
                var csvMailboxLoader
                    = new CsvExchangeMailboxesLoader(csvMailboxLoaderVM.CsvParsingSettings, m_configuration.MigrationType);

                // load mailboxes according to settings from csv file path
                csvMailboxLoader.ParseCsvFile();

                // These UI updates run before the merge, so they report the full parse result.
                LoadedMailboxesCount = csvMailboxLoader.Assignments.Count;
                ReportControlsVisiblity = Visibility.Visible;
                LoadingErrors.Clear();
                LoadingErrors.AddRange(csvMailboxLoader.MailboxesWithErrors);

                ErrorReportControlsVisiblity
                    = LoadingErrors.Any() ? Visibility.Visible : Visibility.Collapsed;

                List<MigrationAssignment> newAssignments = new List<MigrationAssignment>();
                // Each existing assignment whose SourceID parses as a Guid is matched with the
                // first parsed assignment that has the same SourceID and the same archive or
                // non-archive kind. A matched existing object is updated in place, and the parsed
                // one is removed from the loader's list so it is not added again. Unmatched
                // assignments, and those whose SourceID is not a Guid, are kept only while
                // IsRemoveNotImported is false.
                foreach (MigrationAssignment existingAssignment in Configuration.MigrationAssignments)
                {
                    if (Guid.TryParse(existingAssignment.MigrationSource.SourceID, out Guid existingId))
                    {
                        MigrationAssignment newAssignment = null;
                        if(existingAssignment.MigrationSource is MigrationSourceMailboxArchive)
                        {
                            newAssignment = csvMailboxLoader.Assignments.FirstOrDefault(a => a.MigrationSource.SourceID == existingAssignment.MigrationSource.SourceID
                                                                                           && a.MigrationSource is MigrationSourceMailboxArchive);
                        }
                        else
                        {
                            newAssignment = csvMailboxLoader.Assignments.FirstOrDefault(a => a.MigrationSource.SourceID == existingAssignment.MigrationSource.SourceID
                                                                                           && ! (a.MigrationSource is MigrationSourceMailboxArchive));
                        }
                        if (newAssignment != null)
                        {
                            existingAssignment.MigrationTarget = newAssignment.MigrationTarget;
                            existingAssignment.MigrationSource = newAssignment.MigrationSource;
                            csvMailboxLoader.Assignments.Remove(newAssignment);
                            newAssignments.Add(existingAssignment);
                            continue;
                        }
                    }

                    if (!IsRemoveNotImported)
                    {
                        newAssignments.Add(existingAssignment);
                    }
                }

                // Move existing imported ones to top
                Configuration.MigrationAssignments.Clear();
                Configuration.MigrationAssignments.AddRange(newAssignments);
                Configuration.MigrationAssignments.AddRange(csvMailboxLoader.Assignments);
            }
            catch (Exception exception)
            {
                // An exception thrown before the Clear above leaves the existing assignments as
                // they were and is shown to the user.
                ServiceMessageBox.Show(exception);
            }
        }

        #endregion
    }
}
