/*
 * Runs the migration jobs list. It keeps the selected job and exposes RelayCommands to create,
 * edit, delete, reorder, start, stop and rescan jobs, and it sets the flags that enable or disable
 * the toolbar controls. Job data and job actions go through IServiceMigrationJobs, and its
 * MigrationJobs collection is shown directly. Dialogs and wizards go through IDialogServiceEx.
 * Mailbox-level actions are only broadcast on MessengerFactory.Default for other listeners to
 * handle. The SelectedItem setter is the central point: it hooks OnJobStatisticsChanged to the
 * chosen job's statistics, sets the enable flags and announces the selection. Wizard commands end
 * by storing the job and selecting it again by ID.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.Reporting;
using C2ExchangeMigration.Common.Statistics;
using C2ExchangeMigration.MAPI;
using EVVEREL.Licensing.Models;
using EVVEREL.Licensing.Models.Exceptions;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using ExchangeMigration.Licensing;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    ///     Model widoku - lista zadań.
    /// </summary>
    class MigrationJobsListViewModel: ViewModelBase
    {
        /// <summary>
        ///     Serwis Exchange.
        /// </summary>
        private readonly IMigrationExchangeService m_serviceExchange;

        /// <summary>
        ///     Serwis ustawień.
        /// </summary>
        private IConsoleSettingsService m_consoleSettingsService;

        /// <summary>
        ///     Serwis połączeń.
        /// </summary>
        private IServiceConnections m_serviceConnections;

        /// <summary>
        ///     Serwis zadań.
        /// </summary>
        private readonly IServiceMigrationJobs m_serviceMigrationJobs;

        /// <summary>
        ///     Serwis okien dialogowych.
        /// </summary>
        private readonly IDialogServiceEx m_serviceDialog;

        /// <summary>
        ///     Serwis licencji
        /// </summary>
        private readonly ILicensingServiceConsole m_licensingServiceConsole;

        /// <summary>
        ///     Aktualnie wybrany element listy migrowanych zadań.
        /// </summary>
        private MigrationJobFacade m_selectedItem;

        /// <summary>
        ///     Stan włączenia przycisków w trakcie migracji.
        /// </summary>
        private bool m_bControlEnabledDuringMigration;

        /// <summary>
        ///     Stan włączenia przycisków gdy migracja jest zatrzymana.
        /// </summary>
        private bool m_bControlEnabledWhileMigrationStop;

        // Ukrywamy nieaktywne przyciski na głównym toolbarze, nawet, gdy nie ma wybranego joba
        private bool m_bControlEnabledWhenNoJobIsSelected;

        /// <summary>
        ///     Manager magazynu certyfikatów.
        /// </summary>
        private readonly ICertificateStore m_certificateStore;

        /// <summary>
        ///     Określa czy przyciski są dostępne gdy migracja jest zatrzymana.
        /// </summary>
        public bool IsControlEnabledWhenMigrationStop
        {
            get {
                return m_bControlEnabledWhileMigrationStop;
            }
            set {
                SetProperty(ref m_bControlEnabledWhileMigrationStop, value, () => IsControlEnabledWhenMigrationStop);
                // The editable-state message is sent on every assignment, including when
                // SetProperty saw no change, so listeners hear about it even when the same value
                // is written twice, as the SelectedItem setter does.
                MessengerFactory.Default.Send(new MessageMigrationJobEditable(m_bControlEnabledWhileMigrationStop));
            }
        }

        // Ukrywamy nieaktywne przyciski na głównym toolbarze, nawet, gdy nie ma wybranego joba
        /// <summary>
        ///     Określa czy jest wybrane zadanie migracji.
        /// </summary>
        public bool IsControlEnabledWhenNoJobIsSelected {
            get {
                return m_bControlEnabledWhenNoJobIsSelected;
            }
            set { SetProperty(ref m_bControlEnabledWhenNoJobIsSelected, value, () => IsControlEnabledWhenNoJobIsSelected); }
        }

        /// <summary>
        ///     Określa czy przyciski są dostępne w trakcie migracji.
        /// </summary>
        public bool IsControlEnabledDuringMigration {
            get {
                return m_bControlEnabledDuringMigration;
            }
            set { SetProperty(ref m_bControlEnabledDuringMigration, value, () => IsControlEnabledDuringMigration); }
        }

        /// <summary>
        ///     Właściwość określa dostępność przycisku edycji hasła w tabeli skrzynek.
        /// </summary>
        public Visibility ImapEditPasswordButtonVisibility {
            get {
                // This is computed on each read and has no backing field. It is refreshed only
                // because the SelectedItem setter calls OnAnyPropertyChanged after a selection
                // change.
                if (null == SelectedItem) {
                    return Visibility.Collapsed;
                }
                if (EnumSourceConnectionType.IMAP == SelectedItem.MigrationJobType) {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        ///     Właściwość określa dostępność przycisku odświeżenia statusu MAPI w tabeli skrzynek.
        /// </summary>
        public Visibility RefreshButtonVisibility {
            get {
                if (null == SelectedItem) {
                    return Visibility.Collapsed;
                }
                // This is the mirror of ImapEditPasswordButtonVisibility: for a selected job
                // exactly one of the two buttons is visible, and with no selection both are
                // collapsed.
                if (EnumSourceConnectionType.IMAP == SelectedItem.MigrationJobType) {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        ///     Właściwość określająca, czy przyciski do przesuwania zadań (w górę, w dół) są aktywne.
        /// </summary>
        private bool m_bIsButtonEnableMoveUpDown = true;

        /// <summary>
        ///     Właściwość określająca, czy przyciski do przesuwania zadań (w górę, w dół) są aktywne.
        /// </summary>
        public bool IsButtonEnableMoveUpDown {
            get {
                return m_bIsButtonEnableMoveUpDown;
            }
            // The backing field starts as true, so the move buttons are enabled until
            // OnJobStatisticsChanged first runs for a selected job.
            set { SetProperty(ref m_bIsButtonEnableMoveUpDown, value, () => IsButtonEnableMoveUpDown); }
        }

        /// <summary>
        ///     Lista jobów do migracji.
        /// </summary>
        public ObservableCollection<MigrationJobFacade> MigrationJobs {
            // This returns the service's own collection, so moves and removals made through
            // IServiceMigrationJobs show up here without copying.
            get { return m_serviceMigrationJobs.MigrationJobs; }
        }

        /// <summary>
        ///     Aktualnie wybrany element listy migrowanych zadań.
        /// </summary>
        public MigrationJobFacade SelectedItem {
            get {
                return m_selectedItem;
            }
            set {
                // After SetProperty, SelectedItem already holds the new value, so both the null
                // checks and the event wiring below act on the newly chosen job.
                SetProperty(ref m_selectedItem, value, () => SelectedItem);

                // Removing the handler from the new job before adding it again keeps a single
                // OnJobStatisticsChanged subscription on it, even when the same job is assigned
                // several times.
                if (null != SelectedItem) {
                    SelectedItem.Statistics.PropertyChanged -= OnJobStatisticsChanged;
                    IsControlEnabledWhenMigrationStop = true;
                    IsControlEnabledWhenNoJobIsSelected = true;
                }

                // MessageJobSelected is sent for null as well, so listeners can clear their view
                // when nothing is selected.
                MessengerFactory.Default.Send(new MessageJobSelected(m_selectedItem));

                // The during-migration flag is not set here. It is only set by
                // OnJobStatisticsChanged once the job's statistics report a change.
                if (null != m_selectedItem) {
                    SelectedItem.Statistics.PropertyChanged += OnJobStatisticsChanged;
                    IsControlEnabledWhenMigrationStop = true;
                    IsControlEnabledWhenNoJobIsSelected = true;
                }

                // With no selection all three enable flags are cleared, which disables both the
                // stopped-state and the running-state toolbar controls.
                if (null == m_selectedItem) {
                    IsControlEnabledWhenNoJobIsSelected = false;
                    IsControlEnabledWhenMigrationStop = false;
                    IsControlEnabledDuringMigration = false;
                }

                // This makes the computed visibility properties, which have no setters of their
                // own, get read again.
                OnAnyPropertyChanged();
            }
        }

        /// <summary>
        ///     Otwiera ustawienia raportowania.
        /// </summary>
        public RelayCommand CommandSettings { get; private set; }

        /// <summary>
        ///     Otwiera dokument z raportem zadania.
        /// </summary>
        public RelayCommand CommandViewJobReport { get; private set; }

        /// <summary>
        ///     Otwiera dokument z raportem wszystkich zadań.
        /// </summary>
        public RelayCommand CommandViewOverallJobsReport { get; private set; }

        /// <summary>
        ///     Otwiera dokument z raportem dla skrzynki pocztowej.
        /// </summary>
        public RelayCommand CommandViewMailboxReport { get; private set; }

        /// <summary>
        ///     Tworzy nowe zadanie migracji.
        /// </summary>
        public RelayCommand CommandNewExchangeMigrationJob { get; private set; }

        /// <summary>
        ///     Tworzy nowe zadanie migracji.
        /// </summary>
        public RelayCommand CommandNewOffice365MigrationJob { get; private set; }

        /// <summary>
        ///     Tworzy nowe zadanie migracji.
        /// </summary>
        public RelayCommand CommandNewImapMigrationJob { get; private set; }

        /// <summary>
        ///     Edytuje zadanie migracji.
        /// </summary>
        public RelayCommand CommandEditMigrationJob { get; private set; }

        /// <summary>
        ///     Usuwa zadanie migracji.
        /// </summary>
        public RelayCommand CommandDeleteMigrationJob { get; private set; }

        /// <summary>
        ///     Uruchamia migrację.
        /// </summary>
        public RelayCommand CommandStartMigrationJob { get; private set; }

        /// <summary>
        ///     Zatrzymuje migrację.
        /// </summary>
        public RelayCommand CommandStopMigrationJob { get; private set; }

        /// <summary>
        ///     Rescaninng
        /// </summary>
        public RelayCommand CommandRescanMigrationJob { get; private set; }

        /// <summary>
        ///     Przesuwa wybrane zadanie w dół.
        /// </summary>
        public RelayCommand CommandMoveMigrationJobDown { get; private set; }

        /// <summary>
        ///     Przesuwa wybrane zadanie w górę.
        /// </summary>
        public RelayCommand CommandMoveMigrationJobUp { get; private set; }

        /// <summary>
        ///     Preparuje tabelę do migracji.
        /// </summary>
        public RelayCommand CommandMatchSelectedMailboxes { get; private set; }

        /// <summary>
        ///     Preparuje tabelę do migracji.
        /// </summary>
        public RelayCommand CommandMatchAllMailboxes { get; private set; }

        /// <summary>
        ///     Wybór typu migracji
        /// </summary>
        public RelayCommand CommandMigrationTypeChoose { get; private set; }

        /// <summary>
        ///     Komenda ustawienia priorytetu migracji dla skrzynki
        /// </summary>
        public RelayCommand CommandSetPriority { get; private set; }

        /// <summary>
        ///     Komenda reset statusu przypisania migracji dla skrzynki.
        /// </summary>
        public RelayCommand CommandResetMigrationAssignmentState { get; private set; }

        /// <summary>
        ///     Komenda zmiany hasła skrzynki
        /// </summary>
        public RelayCommand CommandChangePassword { get; private set; }

        /// <summary>
        ///     Odświeża e-mail CustomTargetAlias wybranych skrzynek
        /// </summary>
        public RelayCommand CommandRefreshSelectedEmailAddresses { get; private set; }

        /// <summary>
        ///     Odświeża e-mail CustomTargetMailbox wszystkich skrzynek
        /// </summary>
        public RelayCommand CommandRefreshAllEmailAddresses { get; private set; }

        /// <summary>
        ///     Konstruktor.
        /// </summary>
        /// <param name="serviceExchange">Serwis operacji na serwerze exchange (źródłowym/migracyjnym).</param>
        /// <param name="serviceConnections">Serwis połączeń.</param>
        /// <param name="serviceMigrationJobs">Serwis operacji na zadaniach migracji.</param>
        /// <param name="serviceDialog">Serwis dialogów.</param>
        /// <param name="consoleSettingsService">Serwis ustawień konsoli.</param>
        /// <param name="licensingService">Serwis licencji</param>
        /// <param name="certificateStore">Magazyn certyfikatów SSL.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Ustawiamy tutaj SelectedItem")]
        public MigrationJobsListViewModel(IMigrationExchangeService serviceExchange,
                                    IServiceConnections serviceConnections,
                                    IServiceMigrationJobs serviceMigrationJobs,
                                    IDialogServiceEx serviceDialog,
                                    IConsoleSettingsService consoleSettingsService,
                                    ILicensingServiceConsole licensingService,
                                    ICertificateStore certificateStore)
        {
            // Each dependency is checked with Ensure.ParamNotNull before any field is assigned.
            Ensure.ParamNotNull(licensingService, nameof(licensingService));
            Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            Ensure.ParamNotNull(serviceConnections, nameof(serviceConnections));
            Ensure.ParamNotNull(serviceMigrationJobs, nameof(serviceMigrationJobs));
            Ensure.ParamNotNull(serviceDialog, nameof(serviceDialog));
            Ensure.ParamNotNull(consoleSettingsService, nameof(consoleSettingsService));
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_licensingServiceConsole = licensingService;
            m_serviceExchange = serviceExchange;
            m_serviceConnections = serviceConnections;
            m_serviceMigrationJobs = serviceMigrationJobs;
            m_serviceDialog = serviceDialog;
            m_consoleSettingsService = consoleSettingsService;
            m_certificateStore = certificateStore;
            // Every command is built without a can-execute check. Enabling in the view depends on
            // the IsControlEnabled... flags instead, and each handler does its own null checks.
            CommandViewJobReport = new RelayCommand(OnCommandViewJobReport);
            CommandViewOverallJobsReport = new RelayCommand(OnCommandViewOverallJobsReport);
            CommandViewMailboxReport = new RelayCommand(OnCommandViewMailboxReport);
            CommandNewExchangeMigrationJob = new RelayCommand(OnCommandNewExchangeMigrationJob);
            CommandNewOffice365MigrationJob = new RelayCommand(OnCommandNewOffice365MigrationJob);
            CommandNewImapMigrationJob = new RelayCommand(OnCommandNewImapMigrationJob);
            CommandEditMigrationJob = new RelayCommand(OnCommandEditMigrationJob);
            CommandDeleteMigrationJob = new RelayCommand(OnCommandDeleteMigrationJob);
            CommandMoveMigrationJobDown = new RelayCommand(OnCommandMoveMigrationJobDown);
            CommandMoveMigrationJobUp = new RelayCommand(OnCommandMoveMigrationJobUp);
            CommandMigrationTypeChoose = new RelayCommand(OnCommandMigrationTypeChoose);
            CommandStartMigrationJob = new RelayCommand(OnCommandStartMigrationJob);
            CommandStopMigrationJob = new RelayCommand(OnCommandStopMigrationJob);
            CommandRescanMigrationJob = new RelayCommand(OnCommandRescanMigrationJob);
            CommandMatchSelectedMailboxes = new RelayCommand(OnCommandMatchSelectedMailboxes);
            CommandMatchAllMailboxes = new RelayCommand(OnCommandMatchAllMailboxes);
            CommandSettings = new RelayCommand(OnCommandSettings);
            CommandSetPriority = new RelayCommand(OnCommandSetPriority);
            CommandResetMigrationAssignmentState = new RelayCommand(OnCommandResetMigrationAssignmentState);
            CommandChangePassword = new RelayCommand(OnCommandChangePassword);
            CommandRefreshSelectedEmailAddresses = new RelayCommand(OnCommandRefreshSelectedEmailAddresses);
            CommandRefreshAllEmailAddresses = new RelayCommand(OnCommandRefreshAllEmailAddresses);

            // The first job is selected through the setter, so the statistics subscription and
            // enable flags are set up at construction. If the list is empty, the flags keep their
            // default false.
            if (m_serviceMigrationJobs.MigrationJobs.Any()) {
                SelectedItem = m_serviceMigrationJobs.MigrationJobs.First();
            }

            MessengerFactory.Default.Listen<MessageTabSelectedJobs>(this, x =>
            {
                // When a tab message carries a JobId that matches no job, SelectedItem becomes
                // null and the controls are disabled. When there is no JobId, the first job is
                // chosen, or null if the list is empty.
                SelectedItem = x.JobId != null
                    ? m_serviceMigrationJobs.MigrationJobs.FirstOrDefault(j => j.ID == x.JobId)
                    : m_serviceMigrationJobs.MigrationJobs.FirstOrDefault();
            });

        }

        /// <summary>
        /// Returns true if any migration job is queued, started or being scheduled
        /// </summary>
        public bool IsAnyJobActiveOrScheduled()
        {
            // Idle, Notice and Scheduled count as active whatever the scheduler settings are.
            MigrationStatus[] conditions = { MigrationStatus.Idle, MigrationStatus.Notice, MigrationStatus.Scheduled };

            return MigrationJobs.Any(job =>
            {
                // When the job, its statistics, its condition or its status is missing, the status
                // is treated as Stopped.
                var status = MigrationStatus.Stopped;
                if(job?.Statistics?.Condition?.Status != null) 
                {
                    status = job.Statistics.Condition.Status;
                }
                // Worked cases: status End, scheduler enabled, IsRescan false gives false. Status
                // End with IsRescan true gives true. Status Stopped with SchedulerSettings null
                // gives true, because a null Enable is not false and Stopped is neither End nor
                // Error. Any non-listed status with Enable false gives false.
                return conditions.Contains(status) ||
                        (job?.SchedulerSettings?.Enable != false &&
                        (job?.SchedulerSettings?.IsRescan == true ||
                        ( 
                            status != MigrationStatus.End &&
                            status != MigrationStatus.Error
                        )));
            });
        }

        /// <summary>
        ///     Wywołuje okno ustawień programu.
        /// </summary>
        private void OnCommandSettings()
        {
            try {
                // ustawienia zawsze pobieramy ze źródła
                var settings = m_consoleSettingsService.DownloadReportingSettings();
                // Reporting settings are read from the source on each open, so the dialog starts
                // from the stored values rather than a cached copy.
                var model = new DlgReportOptionsViewModel(m_serviceDialog, m_serviceDialog.MessageBoxService,
                    m_serviceConnections,
                    settings);

                // Only an explicit false result from the dialog skips the upload.
                if (m_serviceDialog.ShowDialog(model) == false) {
                    return;
                }

                // The edited settings are rebuilt from the dialog model and uploaded in full.
                settings = model.PrepareSettings();
                m_consoleSettingsService.UploadReportingSettings(settings);
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_REPORT_SETTINGS_WND);
            }
        }

        /// <summary>
        ///     Wyświetla okno z raportem dla modułu oceny technicznej.
        /// </summary>
        private void OnCommandViewMailboxReport()
        {
            try {
                // This handler only checks that a job is selected. Building and showing the
                // mailbox report is left to whoever listens for
                // MessageReportForMigrationAssignmentSelected.
                if (null == SelectedItem) {
                    return;
                }

                MessengerFactory.Default.Send(new MessageReportForMigrationAssignmentSelected());
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_REPORT_MAILBOX);
            }
        }

        /// <summary>
        ///     Otwiera raport wybranego zadania..
        /// </summary>
        private void OnCommandViewJobReport()
        {
            try {
                // The WaitCursor is disposed when the using block ends, including on the early
                // return and when ShowJobReport throws.
                using (new WaitCursor()) {
                    if (null == SelectedItem) {
                        return;
                    }

                    m_serviceDialog.ReportDialogService.ShowJobReport(SelectedItem.ID);
                }
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_REPORT_JOB);
            }
        }

        /// <summary>
        ///     Otwiera raport zawierający listę wszystkich zadań migracyjnych.
        /// </summary>
        private void OnCommandViewOverallJobsReport()
        {
            try {
                using (new WaitCursor()) {
                    // With an empty job list no overall report is requested.
                    if (0 >= MigrationJobs.Count) {
                        return;
                    }

                    m_serviceDialog.ReportDialogService.ShowOverallJobsReport();
                }
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_REPORT_JOB_OVERALL);
            }
        }

        /// <summary>
        ///     Tworzy nowe zadanie migracyjne.
        /// </summary>
        private void OnCommandNewExchangeMigrationJob()
        {
            try {
                // The boolean passed to the shared Exchange wizard selects the Office 365 variant.
                // It is false here and true in OnCommandNewOffice365MigrationJob, and it is filled
                // from IsSelectedOffice365Server in OnCommandMigrationTypeChoose.
                ShowMigrationJobWizard(new DlgWizardMigrationJobExchangeViewModel(m_serviceExchange, m_serviceConnections, m_serviceMigrationJobs, m_serviceDialog, m_serviceDialog.MessageBoxService, false, m_certificateStore));
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_ADD_NEW_JOB);
            }
        }

        /// <summary>
        ///     Tworzy nowe zadanie migracyjne.
        /// </summary>
        private void OnCommandNewOffice365MigrationJob()
        {
            try {
                // This is the same wizard as OnCommandNewExchangeMigrationJob, with the Office 365
                // flag set to true.
                ShowMigrationJobWizard(new DlgWizardMigrationJobExchangeViewModel(m_serviceExchange, m_serviceConnections, m_serviceMigrationJobs, m_serviceDialog, m_serviceDialog.MessageBoxService, true, m_certificateStore));
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_ADD_NEW_JOB);
            }
        }

        /// <summary>
        ///     Wyświetla wizzard dla zadania migracji
        /// </summary>
        /// <param name="model">Model wizzarda zadania migracji.</param>
        private void ShowMigrationJobWizard(DlgWizardMigrationJobBaseViewModel model)
        {
            // If the wizard is cancelled nothing is stored and the current selection is kept.
            if (m_serviceDialog.ShowDialog(model) == false) {
                return;
            }

            // The job, its mailbox assignments and the refresh flag all come from the wizard model
            // after it closes. StoreMigrationJob receives them together, so it can save the job
            // and its assignments in one call.
            var job = model.MigrationJob;
            var assignments = model.MigrationAssignments;
            m_serviceMigrationJobs.StoreMigrationJob(job, assignments, model.RefreshMigrationAssignments);

            // The job is selected again by UniqueID, picking whatever facade MigrationJobs now
            // holds for it. If none matches, SelectedItem becomes null and the setter disables the
            // job controls.
            SelectedItem = MigrationJobs.FirstOrDefault(x => x.ID == job.UniqueID);

            OnAnyPropertyChanged();
        }

        /// <summary>
        ///     Tworzy nowe zadanie migracyjne.
        /// </summary>
        private void OnCommandNewImapMigrationJob()
        {
            try {
                ShowMigrationJobWizard(new DlgWizardMigrationJobImapViewModel(m_serviceExchange, m_serviceConnections, m_serviceMigrationJobs, m_serviceDialog, m_serviceDialog.MessageBoxService, m_certificateStore));
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_ADD_NEW_JOB);
            }
        }

        /// <summary>
        ///     Edytuje nowe zadanie migracyjne.
        /// </summary>
        private void OnCommandEditMigrationJob()
        {
            try {
                if (null == SelectedItem) {
                    return;
                }

                // Statistics are downloaded fresh rather than taken from the facade, so the
                // running check uses the service's current state.
                var statistics = m_serviceMigrationJobs.DownloadJobStatistics(SelectedItem.ID);
                // A job whose migration is in progress (Idle or Notice) is not opened for editing.
                // The command returns without any message.
                if (IsMoveContentBegined(statistics)) {
                    return;
                }

                var assignments = m_serviceMigrationJobs.DownloadMigrationAssignments(SelectedItem.ID);
                // The wizard is told statistics were loaded only when the job is Stopped. For End,
                // Error or Scheduled this flag is false.
                var hasLoadedStatistics = statistics.Condition.Status == MigrationStatus.Stopped;
                // Every non-IMAP job type gets the Exchange wizard and IMAP jobs get the IMAP
                // wizard. Each one casts GetMigrationJob to its own job class.
                var model = SelectedItem.MigrationJobType != EnumSourceConnectionType.IMAP ?
                    (DlgWizardMigrationJobBaseViewModel)new DlgWizardMigrationJobExchangeViewModel(SelectedItem.GetMigrationJob() as
                            MigrationJobExchange, assignments,
                        hasLoadedStatistics, m_serviceExchange, m_serviceConnections, m_serviceMigrationJobs, m_serviceDialog, m_serviceDialog.MessageBoxService, m_certificateStore) :
                    new DlgWizardMigrationJobImapViewModel(SelectedItem.GetMigrationJob() as MigrationJobImap, assignments,
                        hasLoadedStatistics, m_serviceExchange, m_serviceConnections, m_serviceMigrationJobs, m_serviceDialog, m_serviceDialog.MessageBoxService, m_certificateStore);

                // This store-and-reselect sequence is the same one ShowMigrationJobWizard runs,
                // but here it is done with the edit wizard's model.
                if (m_serviceDialog.ShowDialog(model) == false) {
                    return;
                }

                var job = model.MigrationJob;
                var updatedAssignments = model.MigrationAssignments;
                m_serviceMigrationJobs.StoreMigrationJob(job, updatedAssignments, model.RefreshMigrationAssignments);

                // Re-selecting after the store runs the SelectedItem setter again, which re-hooks
                // statistics and resends MessageJobSelected for the edited job.
                SelectedItem = MigrationJobs.FirstOrDefault(x => x.ID == job.UniqueID);

                OnAnyPropertyChanged();
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Określa czy migracja zadania jest w toku.
        /// </summary>
        /// <param name="statistics">Statystyki zadania.</param>
        /// <returns>True, jeżeli migracja jest w toku.</returns>
        private static bool IsMoveContentBegined(MigrationsJobStatistics statistics)
        {
            // Idle and Notice are the same two statuses that OnJobStatisticsChanged treats as a
            // running migration.
            bool result = statistics.Condition.Status == MigrationStatus.Idle ||
                          statistics.Condition.Status == MigrationStatus.Notice;

            return result;
        }

        /// <summary>
        ///     Usuwa wybrane zadanie.
        /// </summary>
        private void OnCommandDeleteMigrationJob()
        {
            try {
                if (null == SelectedItem) {
                    return;
                }

                // YesNoCancel is shown, but only Yes continues. No, Cancel or closing the box
                // leaves the job in place.
                if (MessageBoxResult.Yes !=
                    m_serviceDialog.MessageBoxService.ShowWarning(string.Format(Resources.IDS_QUESTION_DELETE_JOB, SelectedItem.JobName),
                        MessageBoxButton.YesNoCancel)) {
                    return;
                }

                // The ID and list position are captured before removal, because SelectedItem still
                // points at the removed job afterwards.
                var id = SelectedItem.ID;
                // The index is kept so the job that slides into the removed slot becomes the new
                // selection.
                var iPos = m_serviceMigrationJobs.MigrationJobs.IndexOf(SelectedItem);
                m_serviceMigrationJobs.RemoveMigrationJob(id);

                if (m_serviceMigrationJobs.MigrationJobs.Any()) {
                    // Example with three jobs: deleting index 2 leaves Count 2, so 2 >= 2 selects
                    // the last job (index 1). Deleting index 0 selects the job that was at index 1
                    // and is now at 0.
                    if (iPos >= m_serviceMigrationJobs.MigrationJobs.Count) {
                        SelectedItem = m_serviceMigrationJobs.MigrationJobs.Last();
                    } else {
                        SelectedItem = m_serviceMigrationJobs.MigrationJobs[iPos];
                    }
                } else {
                    SelectedItem = null;
                }

                // View settings are removed by ID only after the job itself has been removed and a
                // new selection made.
                m_consoleSettingsService.RemoveJobViewSettings(id);
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Przesuwa wybrane zadanie w dół.
        /// </summary>
        private void OnCommandMoveMigrationJobDown()
        {
            try {
                if (null == SelectedItem) {
                    return;
                }

                // The moved job stays selected because ObservableCollection.Move keeps the same
                // object, so no reselection is needed.
                var iCurrentIndex = m_serviceMigrationJobs.MigrationJobs.IndexOf(SelectedItem);
                // Example with four jobs: the last one (index 3) gives 4, which is clamped to 3,
                // so the indexes match and nothing moves.
                var iNewIndex = SelectIndexAfterMove(iCurrentIndex + 1);
                if (iCurrentIndex != iNewIndex) {
                    // The target index is computed again here with the same input, so it equals
                    // iNewIndex.
                    m_serviceMigrationJobs.MigrationJobs.Move(iCurrentIndex, SelectIndexAfterMove(iCurrentIndex + 1));
                }

                // The order is uploaded even when nothing moved, so the stored sequence always
                // follows the list after this command.
                UpdateJobsPriority();
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Przesuwa wybrane zadanie w górę.
        /// </summary>
        private void OnCommandMoveMigrationJobUp()
        {
            try {
                if (null == SelectedItem) {
                    return;
                }

                var iCurrentIndex = m_serviceMigrationJobs.MigrationJobs.IndexOf(SelectedItem);
                // Example: for the first job, 0 - 1 = -1 is mapped to 0, so the indexes match and
                // no move happens.
                var iNewIndex = SelectIndexAfterMove(iCurrentIndex - 1);
                if (iCurrentIndex != iNewIndex) {
                    m_serviceMigrationJobs.MigrationJobs.Move(iCurrentIndex, iNewIndex);
                }

                UpdateJobsPriority();
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Uruchamia wybrane zadanie.
        /// </summary>
        private void OnCommandStartMigrationJob()
        {
            try {
                using (new WaitCursor()) {
                    var license = m_licensingServiceConsole.License;
                    // With no license, or an expired one, the console works read-only and a job
                    // cannot start.
                    if (null == license || license.IsExpired()) {
                        m_serviceDialog.MessageBoxService.ShowWarning(Resources.IDS_ERROR_START_JOB_READONLY_MODE);
                        return;
                    }

                    // Assignments are downloaded fresh for the selected job, so the check below
                    // uses the stored mapping and not a view copy.
                    var assignments = m_serviceMigrationJobs.DownloadMigrationAssignments(m_selectedItem.ID);
                    // All returns true on an empty sequence, so a job with no assignments at all
                    // gets the same no-matched-mailbox warning as one whose every target is
                    // MigrationTargetNone.
                    if (assignments.All(x => x.MigrationTarget is MigrationTargetNone)) {
                        m_serviceDialog.MessageBoxService.ShowWarning(Resources.IDS_NO_MAILBOX_MATCHED_MESSAGE);
                        return;
                    }

                    // If the MAPI check fails, the start is dropped without a message.
                    if (!EnsureMapiServiceIsOperational()) {
                        return;
                    }

                    // MessageMigrationJobStart is sent only after StartMigrationJob has returned
                    // without throwing.
                    m_serviceMigrationJobs.StartMigrationJob(SelectedItem.ID);
                    MessengerFactory.Default.Send(new MessageMigrationJobStart());
                }
            } catch (LicensingException ex) {
                // LicensingException is caught before the general handler so its message is shown
                // inside the IDS_ERROR_START_JOB text.
                m_serviceDialog.MessageBoxService.ShowError(string.Format(Resources.IDS_ERROR_START_JOB, ex.Message));
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Aktualizuje dostępność przycisków po zmianie statystyk wybranego zadania.
        /// </summary>
        /// <param name="sender">Źródło zdarzenia.</param>
        /// <param name="e">Argumenty zdarzenia.</param>
        private void OnJobStatisticsChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler reads the selected job's status rather than the sender. It runs on any
            // property change of the statistics object it is subscribed to.
            if (null == SelectedItem) {
                IsControlEnabledWhenMigrationStop = false;
                IsControlEnabledDuringMigration = false;
                IsButtonEnableMoveUpDown = false;
                return;
            }

            // These are the defaults for every status other than Idle and Notice (for example
            // Stopped, End, Error or Scheduled): stopped-state controls on, running controls off,
            // moving allowed.
            IsControlEnabledWhenMigrationStop = true;
            IsControlEnabledDuringMigration = false;
            IsButtonEnableMoveUpDown = true;

            // Idle also blocks reordering. Notice turns on the running controls but leaves the
            // move buttons enabled.
            if (SelectedItem.Statistics.Condition.Status == MigrationStatus.Idle) {
                IsControlEnabledWhenMigrationStop = false;
                IsControlEnabledDuringMigration = true;
                IsButtonEnableMoveUpDown = false;
            } else if (SelectedItem.Statistics.Condition.Status == MigrationStatus.Notice) {
                IsControlEnabledWhenMigrationStop = false;
                IsControlEnabledDuringMigration = true;
            }
        }

        /// <summary>
        ///     Zatrzymuje wybrane zadanie.
        /// </summary>
        private void OnCommandStopMigrationJob()
        {
            try {
                using (new WaitCursor()) {
                    // No license or MAPI check is made before stopping. Only starting and
                    // rescanning need them.
                    var model = SelectedItem;
                    m_serviceMigrationJobs.StopMigrationJob(model.ID);
                    // MessageMigrationJobStop goes out only after StopMigrationJob returns without
                    // throwing.
                    MessengerFactory.Default.Send(new MessageMigrationJobStop());
                }
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Uruchamia ponowne skanowanie wybranego zadania.
        /// </summary>
        private void OnCommandRescanMigrationJob()
        {
            try {
                using (new WaitCursor()) {
                    // Rescanning has the same license gate as starting, so an expired license
                    // blocks it with the read-only warning.
                    var license = m_licensingServiceConsole.License;
                    if (null == license || license.IsExpired()) {
                        m_serviceDialog.MessageBoxService.ShowWarning(Resources.IDS_ERROR_START_JOB_READONLY_MODE);
                        return;
                    }

                    // Unlike a start, a rescan does not check mailbox assignments, only the
                    // license and the MAPI service.
                    if (!EnsureMapiServiceIsOperational()) {
                        return;
                    }

                    // A rescan announces itself with the same MessageMigrationJobStart used by a
                    // normal start.
                    m_serviceMigrationJobs.RescanMigration(SelectedItem.ID);
                    MessengerFactory.Default.Send(new MessageMigrationJobStart());
                }
            } catch (LicensingException ex) {
                m_serviceDialog.MessageBoxService.ShowError(string.Format(Resources.IDS_ERROR_START_JOB, ex.Message));
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Preparuje tabelę do migracji.
        /// </summary>
        private void OnCommandMatchSelectedMailboxes()
        {
            // false asks listeners to match only the mailboxes selected in their view. The
            // matching itself is done by the message receiver.
            MessengerFactory.Default.Send(new MessageMatchMailboxes(false));
        }

        /// <summary>
        ///     Preparuje tabelę do migracji.
        /// </summary>
        private void OnCommandMatchAllMailboxes()
        {
            // true asks listeners to match all mailboxes of the job.
            MessengerFactory.Default.Send(new MessageMatchMailboxes(true));
        }

        /// <summary>
        /// Komenda zmiany typu migracji
        /// </summary>
        private void OnCommandMigrationTypeChoose()
        {
            try {
                // The source server kind is chosen first. If that dialog is cancelled, no wizard
                // is shown.
                var model = new DlgNewMigrationJobSourceServerViewModel(m_serviceDialog, m_serviceDialog.MessageBoxService);
                if (m_serviceDialog.ShowDialog(model) == false) {
                    return;
                }

                // An IMAP choice opens the IMAP wizard. Any other choice opens the Exchange
                // wizard, with the Office 365 flag taken from the dialog.
                if (model.IsSelectedImapServer) {
                    ShowMigrationJobWizard(new DlgWizardMigrationJobImapViewModel(m_serviceExchange, m_serviceConnections, m_serviceMigrationJobs, m_serviceDialog, m_serviceDialog.MessageBoxService, m_certificateStore));
                } else {
                    ShowMigrationJobWizard(new DlgWizardMigrationJobExchangeViewModel(m_serviceExchange, m_serviceConnections, m_serviceMigrationJobs, m_serviceDialog, m_serviceDialog.MessageBoxService,
                        model.IsSelectedOffice365Server, m_certificateStore));
                }

                // After the wizard, even a cancelled one, the first job in the list is selected if
                // there is one, which overrides the reselection ShowMigrationJobWizard made by ID.
                var modifiedSelected = m_serviceMigrationJobs.MigrationJobs.FirstOrDefault();
                if (null != modifiedSelected) {
                    SelectedItem = modifiedSelected;
                }
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Komenda ustawienia priorytetu migracji dla skrzynki
        /// </summary>
        private void OnCommandSetPriority()
        {
            try {
                if (null == SelectedItem) {
                    return;
                }

                // Only the presence of a selection is checked. Choosing mailboxes and the priority
                // value is left to the message receiver.
                MessengerFactory.Default.Send(new MessageSetPriorityForMailboxesSelected());
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_SET_PRIORITY);
            }
        }

        /// <summary>
        ///     Komenda reset statusu przypisania migracji dla skrzynki.
        /// </summary>
        private void OnCommandResetMigrationAssignmentState()
        {
            try {
                if (null == SelectedItem) {
                    return;
                }

                // Resetting the assignment state of mailboxes is done by whoever listens for
                // MessageResetMailboxMigrationState.
                MessengerFactory.Default.Send(new MessageResetMailboxMigrationState());
            } catch (Exception ex) {
                // This failure is shown without an extra resource text, unlike the other handlers.
                m_serviceDialog.MessageBoxService.Show(ex);
            }
        }

        /// <summary>
        ///     Zmienia hasło skrzynki źródłowej zaznaczonego job-a
        /// </summary>
        private void OnCommandChangePassword()
        {
            try {
                // No selection check is made. The password edit is left to the
                // MessageEditSourceMailboxPassword receiver.
                MessengerFactory.Default.Send(new MessageEditSourceMailboxPassword());
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Odświeża e-mail CustomTargetAlias wybranych skrzynek
        /// </summary>
        private void OnCommandRefreshSelectedEmailAddresses()
        {
            try {
                // false limits the refresh to selected mailboxes, and
                // OnCommandRefreshAllEmailAddresses sends true for all of them.
                MessengerFactory.Default.Send(new MessageRefreshEmailAddresses(false));
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }
        
        /// <summary>
        ///     Odświeża e-mail CustomTargetAlias wszystkich skrzynek
        /// </summary>
        private void OnCommandRefreshAllEmailAddresses()
        {
            try {
                MessengerFactory.Default.Send(new MessageRefreshEmailAddresses(true));
            } catch (Exception ex) {
                m_serviceDialog.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        ///     Sprawdza czy usługa jest uruchomiona, jeżeli nie to ją uruchamia
        /// </summary>
        /// <returns>True, jeżeli usługa jest dostępna.</returns>
        private bool EnsureMapiServiceIsOperational()
        {
            // The selected job's source connection is found by ID among the configured source
            // connections.
            var sourceConnection = m_serviceConnections.SourceConnections.FirstOrDefault(x => x.ID == SelectedItem.SourceConnectionID);
            // A connection that exists and is not a MapiConnection needs no MAPI service, so the
            // check passes at once. A missing connection falls through to the MAPI checks.
            if (sourceConnection != null && !(sourceConnection is MapiConnection)) {
                return true;
            }

            // A MAPI executable already running as a separate process, found by the process name
            // in the resources, also counts as available.
            var bIsMapiExeRunningAsSeparateApp = Process.GetProcessesByName(Resources.IDS_SERVICE_MAPI_NAME_EXE).Any();
            if (bIsMapiExeRunningAsSeparateApp) {
                return true;
            }

            // The service controller is built for the Office 365 or the on-premises edition,
            // depending on ApplicationInfo.IsOffice365.
            var mapiServiceController = new MapiServiceController(ApplicationInfo.IsOffice365);
            if (mapiServiceController.Exists) {
                // True is returned right after StartService is called. Nothing here waits for the
                // service to report that it is running.
                mapiServiceController.StartService();
                return true;
            }

            // False is returned only when no running process and no installed service were found.
            // Callers then drop the command without a message.
            return false;
        }

        /// <summary>
        ///     Wyznacza docelowy indeks zadania po przesunięciu w górę lub w dół..
        /// </summary>
        /// <param name="nNewIndex">Nowy indeks zadania.</param>
        /// <returns>Index uwzględniający bezpieczeństwo.</returns>
        private int SelectIndexAfterMove(int nNewIndex)
        {
            // Example with five jobs: maxIndex is 4, so 5 becomes 4, -1 becomes 0 and 2 stays 2.
            var maxIndex = m_serviceMigrationJobs.MigrationJobs.Count - 1;

            // Only -1 is mapped to 0, which is what the up command produces for the first job.
            if (-1 == nNewIndex) {
                return 0;
            }

            if (nNewIndex > maxIndex) {
                return maxIndex;
            }

            return nNewIndex;
        }

        /// <summary>
        ///     Aktualizacja priorytetu jobów.
        /// </summary>
        private void UpdateJobsPriority()
        {
            // The list order is the priority order, so the full sequence of job IDs is sent, not
            // just the two jobs that swapped.
            var jobIds = m_serviceMigrationJobs.MigrationJobs.Select(job => job.ID);
            // ToArray runs the deferred Select once, taking the IDs in the collection's current
            // order.
            m_serviceMigrationJobs.UploadMigrationJobSequence(jobIds.ToArray());
        }
    }
}
