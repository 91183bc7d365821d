/*
 * Backs the mailbox matching editor dialog, in which each source mailbox of a migration job is
 * paired with a target: an existing mailbox, archive or public folders, a user or mailbox to be
 * created, or nothing. The constructor turns the chosen assignments into entry models, with
 * statistics downloaded from the job service. The commands then change the targets of selected
 * entries through automatching, picker and editor dialogs. In Office 365 mode they release the
 * plan license held under an entry's old target address and, for most changes, pick one for the
 * new target from TenantLicensing. Edits only touch the in-memory entries and set IsDirty; Store,
 * reached through save or the close prompt, writes assignments and settings back to the job
 * service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows;
using EVVEREL.Ews.Client.Abstractions;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Statistics;
using C2Wpf.Common.Mvvm;
using C2WinUI;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Data.Office365;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Models.Office365;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Services.Office365;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    /// <summary>
    /// Inherits DialogService from ViewModelCommon, which is used for every message box and child
    /// dialog; each command handler catches its own exceptions and reports them there, so none
    /// reaches the view.
    /// </summary>
    internal class DlgMailboxMatchingEditorViewModel : ViewModelCommon
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Jak ktoś się podejmie refactoryzacji to proszę bardzo...")]
        public DlgMailboxMatchingEditorViewModel(
            MigrationType migrationType,
            MailboxCreationSettings settingsMailboxCreation,
            AutomatchSettings settingsAutomatch,
            IEnumerable<MigrationAssignment> selection,
            EwsConnection connectionTarget,
            Connection connectionSource,
            IServiceMigrationJobs serviceMigrationJobs,
            IMigrationExchangeService exchangeService,
            IDialogServiceEx serviceDialog,
            Guid jobID,
            TenantLicensingModel licensing,
            IEnumerable<MigrationAssignment> assignments,
            IConsoleSettingsService serviceConsoleSettings,
            string strJobName,
            bool? bMigrateUsingCSV)
            : base(serviceDialog)
        {
            // The connections and the exchange service are kept for the child dialogs; the type of
            // the source connection also decides the IMAP and MAPI/EWS flags passed to them.
            m_migrationType = migrationType;

            m_connectionTarget = connectionTarget;
            m_connectionSource = connectionSource;
            m_exchangeService = exchangeService;

            // Starts empty and is filled only through the Selection setter, which the view drives.
            m_selection = new List<MailboxMatchingEntryModel>();

            m_jobID = jobID;
            m_strJobName = strJobName;
            m_serviceConsoleSettings = serviceConsoleSettings;
            // Null means the job did not say; only an explicit true blocks the mailbox creation
            // commands.
            MigrateUsingCSV = bMigrateUsingCSV;

            MailboxCreationSettings = settingsMailboxCreation;

            AutomatchSettings = settingsAutomatch;

            // Commands.
            CommandSave = new RelayCommand(OnCommandSave);
            CommandAutomatchSelected = new RelayCommand(OnCommandAutomatchSelected);
            CommandAutomatchAll = new RelayCommand(OnCommandAutomatchAll);
            CommandMailboxCreationOptions = new RelayCommand(OnCommandMailboxCreationOptions);
            CommandShowHtmlReport = new RelayCommand(OnCommandShowHtmlReport);
            CommandRefreshLicense = new RelayCommand(OnCommandRefreshLicense);
            CommandMatchExistingUser = new RelayCommand(OnCommandMatchExistingUser);
            CommandMatchExistingArchive = new RelayCommand(OnCommandMatchExistingArchive);
            CommandUnmatchTarget = new RelayCommand(OnCommandUnmatchTarget);
            CommandEnterAddressManually = new RelayCommand(OnCommandEnterAddressManually);
            CommandEnterArchiveAddressManually = new RelayCommand(OnCommandEnterArchiveAddressManually);
            CommandLicenseChange = new RelayCommand<LicensingOptionModel>(OnCommandLicenseChange);
            CommandOpenLearnMoreWebsite = new RelayCommand(OnCommandOpenLearnMoreWebsite);
            // Created before the loop below, which fills it.
            CurrentAssignments = new ObservableListEx<MailboxMatchingEntryModel>();
            CommandOpenDetailWindow = new RelayCommand<MatchingDescription>(OnCommandOpenDetailWindow);
            CommandEditSelectedTargetMailbox = new RelayCommand(OnCommandEditSelectedTargetMailbox);
            CommandNewTargetMailbox = new RelayCommand(OnCommandNewTargetMailbox);

            m_serviceMigrationJobs = serviceMigrationJobs;

            // Each selected assignment costs one statistics download from the job service; the
            // entry keeps the condition and the progress percentage computed from those
            // statistics.
            foreach (var item in selection)
            {
                var statistic = serviceMigrationJobs.DownloadMigrationMailboxStatistics(m_jobID, item.AssignmentID);
                var progress = statistic.CalculateProgress();
                CurrentAssignments.Add(new MailboxMatchingEntryModel(item, statistic.Condition,
                    progress.Percentage));
            }

            // Holds the job's full list of assignments, not only the selected ones; Store copies
            // edited targets back into these objects by AssignmentID before sending them to the
            // job service.
            MailboxesMatchings = new MigrationAssignments(assignments);

            // An empty licensing model replaces null, so the license calls below never meet a null
            // TenantLicensing.
            if (licensing == null)
            {
                licensing = new TenantLicensingModel();
            }

            TenantLicensing = licensing;

            // Each of the three formats is cast to PlaceholderComplex, so a setting holding
            // another placeholder type throws here; a non-null result means a target-domain
            // placeholder was found and replaced by the target's fixed domain, and the setting is
            // rebuilt from that new collection.
            var emailFormat = RefreshMailboxCreationFormats(((PlaceholderComplex)MailboxCreationSettings.EmailFormat).Format);

            if (emailFormat != null)
            {
                MailboxCreationSettings.EmailFormat = new PlaceholderEmail(emailFormat);
            }

            var displayNameFormat = RefreshMailboxCreationFormats(((PlaceholderComplex)MailboxCreationSettings.DisplayNameFormat).Format);

            if (displayNameFormat != null)
            {
                MailboxCreationSettings.DisplayNameFormat = new PlaceholderDisplayName(displayNameFormat);
            }

            var userPrincipalNameFormat = RefreshMailboxCreationFormats(((PlaceholderComplex)MailboxCreationSettings.UserPrincipalNameFormat).Format);

            if (userPrincipalNameFormat != null)
            {
                // The user principal name format is rebuilt as a PlaceholderEmail, the same type
                // used for the email format.
                MailboxCreationSettings.UserPrincipalNameFormat = new PlaceholderEmail(userPrincipalNameFormat);
            }

            // Both texts are built once from resources, with the primary mailbox wording filled
            // into the format strings.
            MigrateActionDescription = string.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_PRIMARY_MAILBOX_IMPLICITE);
            WindowTitle = string.Format(Resources.IDS_CAPTION_MAILBOX_MATCHING, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
        }

        /// <summary>
        /// Replaced by the automatch options dialog and written to the job in Store.
        /// </summary>
        public AutomatchSettings AutomatchSettings { get; private set; }

        /// <summary>
        /// Replaced whenever a creation, new-user or existing-user dialog returns its settings, so
        /// later dialogs start from the latest values.
        /// </summary>
        public MailboxCreationSettings MailboxCreationSettings { get; private set; }

        /// <summary>
        /// Read in Store to find each edited assignment's stored counterpart.
        /// </summary>
        public MigrationAssignments MailboxesMatchings { get; private set; }

        /// <summary>
        /// Exposes the same list object that the commands read as m_selection, so the commands
        /// always see the view's latest selection.
        /// </summary>
        public IEnumerable Selection
        {
            get
            {
                return m_selection;
            }

            set
            {
                // A null value just leaves the selection empty; items of any other type are
                // dropped by OfType.
                m_selection.Clear();

                if (value != null)
                {
                    m_selection.AddRange(value.OfType<MailboxMatchingEntryModel>());
                }

                OnPropertyChanged(nameof(Selection));
                // The Can flags depend on how many entries are selected and on the target of a
                // single selection, so they are recomputed on every change.
                SetControlsEnabledState();
            }
        }
        public bool IsMailboxCreationSupported
        {
            get
            {
                // Targets that are not Office 365 connections always allow creation; among Office
                // 365 targets only the Germany cloud refuses it.
                var office365 = m_connectionTarget as Office365Connection;

                if (office365 == null)
                {
                    return true;
                }

                return office365.Cloud != CloudType.ExchangeOnlineGermany;
            }
        }

        public TenantLicensingModel TenantLicensing { get; private set; }

        public ObservableListEx<MailboxMatchingEntryModel> CurrentAssignments { get; private set; }

        /// <summary>
        /// All counters below are computed from CurrentAssignments on each read; nothing stores
        /// them, so RefreshSummartyStats has to raise change notifications after edits.
        /// </summary>
        public int TotalMailboxCount
        {
            get
            {
                return CurrentAssignments.Count;
            }
        }

        public int AutomatchedCount
        {
            get
            {
                return CurrentAssignments.Count(item => item.TargetMatching.Mode == MatchingMode.Automatch);
            }
        }

        public int NotAutomatched
        {
            get
            {
                // Counts entries whose target is the no-target model, whatever its active flag.
                return CurrentAssignments.
                    Count(x => x.TargetMatching as TargetMatchingNoneModel != null);
            }
        }

        public int TotalManualMatch
        {
            get
            {
                return CurrentAssignments.Count(item => item.TargetMatching.Mode == MatchingMode.Manual);
            }
        }

        public int TotalUserCreateCount
        {
            get
            {
                // Only active new-mailbox targets count as users to create.
                return CurrentAssignments.Count(item =>
                    item.TargetMatching as TargetMatchingNewMailboxModel != null &&
                    item.TargetMatching.IsActive);
            }
        }

        public int TotalMailboxCreateCount
        {
            get
            {
                // Counts active user targets that are not new-mailbox targets, that is, mailboxes
                // to be created for users that already exist.
                return CurrentAssignments.Count(item =>
                    (item.TargetMatching as TargetMatchingUserModel != null) &&
                    (item.TargetMatching as TargetMatchingNewMailboxModel == null) &&
                    item.TargetMatching.IsActive);
            }
        }

        public int TotalNotMatchedCount
        {
            get
            {
                // Example: five entries with two active mailbox targets, one inactive mailbox
                // target, one no-target entry and one active new-mailbox target give 2 here (the
                // inactive one and the no-target one).
                return CurrentAssignments.Count(item => (item.TargetMatching as TargetMatchingNoneModel != null) || item.TargetMatching.IsActive == false
                    );
            }
        }

        public int TotalMigratedCount
        {
            get
            {
                // With the same five entries this gives 2: only the two active existing mailbox
                // targets; archives and public folders also count when active.
                return CurrentAssignments.Count(item =>
                {
                    return ((item.TargetMatching as TargetMatchingMailboxModel != null) ||
                        (item.TargetMatching as TargetMatchingArchiveMailboxModel != null) ||
                        (item.TargetMatching as TargetMatchingPublicFoldersModel != null))
                        && (item.TargetMatching.IsActive);
                });
            }
        }

        /// <summary>
        /// The Can flags below are written only by SetControlsEnabledState; SetProperty raises the
        /// change notification that enables or disables the bound controls.
        /// </summary>
        public bool CanEditSelectedMailbox
        {
            get
            {
                return m_bCandEditSelectedMailbox;
            }

            set
            {
                SetProperty(ref m_bCandEditSelectedMailbox, value);
            }
        }

        public bool CanCreateNewTargetMailbox
        {
            get
            {
                return m_bCanCreateNewTargetMailbox;
            }

            set
            {
                SetProperty(ref m_bCanCreateNewTargetMailbox, value);
            }
        }

        public bool CanAddNewExistingUserMailbox
        {
            get
            {
                return m_bCanAddNewExistingUserMailbox;
            }

            set
            {
                SetProperty(ref m_bCanAddNewExistingUserMailbox, value);
            }
        }

        public bool CanAddNewExistingArchiveMailbox
        {
            get
            {
                return m_bCanAddNewExistingArchiveMailbox;
            }

            set
            {
                SetProperty(ref m_bCanAddNewExistingArchiveMailbox, value);
            }
        }

        public bool CanUnmatchMailbox
        {
            get
            {
                return m_bCanUnmatchMailbox;
            }

            set
            {
                SetProperty(ref m_bCanUnmatchMailbox, value);
            }
        }

        /// <summary>
        /// Set by every command that changes entries or settings and cleared only by a successful
        /// save; OnClosing uses it to decide whether to ask.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return m_bIsDirty;
            }

            set
            {
                SetProperty(ref m_bIsDirty, value);
            }
        }
        /// <summary>
        /// Each command is bound once in the constructor to its handler below.
        /// </summary>
        public RelayCommand CommandSave { get; private set; }

        public RelayCommand CommandAutomatchSelected { get; private set; }

        public RelayCommand CommandAutomatchAll { get; private set; }

        public RelayCommand CommandMailboxCreationOptions { get; private set; }

        public RelayCommand CommandRefreshLicense { get; private set; }

        public RelayCommand CommandShowHtmlReport { get; private set; }

        public RelayCommand<LicensingOptionModel> CommandLicenseChange { get; private set; }

        public RelayCommand<MatchingDescription> CommandOpenDetailWindow { get; private set; }

        public RelayCommand CommandOpenLearnMoreWebsite { get; set; }

        public RelayCommand CommandEditSelectedTargetMailbox { get; private set; }

        public RelayCommand CommandNewTargetMailbox { get; private set; }

        public RelayCommand CommandMatchExistingUser { get; private set; }

        public RelayCommand CommandMatchExistingArchive { get; private set; }

        public RelayCommand CommandUnmatchTarget { get; private set; }

        public RelayCommand CommandEnterAddressManually { get; private set; }

        public RelayCommand CommandEnterArchiveAddressManually { get; private set; }
        /// <summary>
        /// Kept as given; the creation commands test it against true, so null behaves like false.
        /// </summary>
        public bool? MigrateUsingCSV { get; private set; }

        public string MigrateActionDescription { get; private set; }

        public string WindowTitle { get; private set; }

        /// <summary>
        /// Returns null only when the user cancels the save question; otherwise it returns whether
        /// any save succeeded while the dialog was open, so closing without changes still reports
        /// an earlier save.
        /// </summary>
        public bool? OnClosing()
        {
            if (!IsDirty)
            {
                return m_bIsSaved;
            }

            // Asked only when unsaved changes exist: Yes validates and saves, No discards the
            // changes.
            var rslt = DialogService.MessageBoxService.ShowWarning(Resources.IDS_MAILBOX_MATCHING_CLOSE_SAVE_QUESTION, MessageBoxButton.YesNoCancel);

            if (MessageBoxResult.Yes == rslt)
            {
                // Failed validation is reported by ValidateUsers itself; the result is still
                // whatever earlier saves left in m_bIsSaved.
                if (!ValidateUsers())
                {
                    return m_bIsSaved;
                }

                // OnCommandSave validates again before storing; a store failure is shown and
                // leaves m_bIsSaved unchanged.
                OnCommandSave();
                return m_bIsSaved;
            }
            else if (MessageBoxResult.No == rslt)
            {
                return m_bIsSaved;
            }

            return null;
        }

        /// <summary>
        /// Validation runs first, and the flags change only after Store returns, so a failed store
        /// keeps the dialog dirty and unsaved.
        /// </summary>
        private void OnCommandSave()
        {
            try
            {
                if (!ValidateUsers())
                {
                    return;
                }

                Store();
                IsDirty = false;
                m_bIsSaved = true;
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.Show(exc, string.Format(Resources.IDS_ERROR_OCCURRED, exc.Message));
            }
        }

        private void OnCommandAutomatchAll()
        {
            OnCommandAutomatch(true);
        }

        private void OnCommandAutomatchSelected()
        {
            OnCommandAutomatch(false);
        }

        /// <summary>
        /// Shared by the automatch-all and automatch-selected commands; the flag picks between
        /// every entry and the current selection.
        /// </summary>
        private void OnCommandAutomatch(bool bAllMailboxes)
        {
            try
            {
                IEnumerable<MailboxMatchingEntryModel> mailboxesToAutomatch;

                if (bAllMailboxes)
                {
                    mailboxesToAutomatch = CurrentAssignments;
                }
                else
                {
                    mailboxesToAutomatch = m_selection;
                }

                // Copies the sources into a list so the count and the later public folder check
                // read a fixed set.
                var mailboxesToAutomatchList = new List<MigrationSource>(
                    mailboxesToAutomatch.Select(x => x.MigrationSource));

                // An empty selection ends the command with a hint instead of opening the options
                // dialog.
                if (!mailboxesToAutomatchList.Any())
                {
                    DialogService.MessageBoxService.ShowInfo(Resources.IDS_INFO_AUTOMATCH_SELECTED_SELECT_MAILBOXES);
                    return;
                }

                int selectedItemsCount = mailboxesToAutomatchList.Count;

                // The prompt appears only when a subset is processed and the user has not
                // suppressed it; with automatch-all the count equals the total and the prompt is
                // skipped. Example: 3 of 10 selected gives the many-mailboxes text formatted with
                // 3, and 1 of 10 gives the single-mailbox text.
                if (!Settings.Default.SuppressPromptMailboxesAutomatchingSelection && selectedItemsCount != TotalMailboxCount)
                {
                    string question = Resources.IDS_WARNING_FEATURE_FOR_SELECTED_ONE_MAILBOX_CTRL_A;

                    if (selectedItemsCount > 1)
                    {
                        question = string.Format(Resources.IDS_WARNING_FEATURE_FOR_SELECTED_MANY_MAILBOXES_CTRL_A, selectedItemsCount);
                    }

                    var promptQuestion = new DlgPromptWindowViewModel(question, true, MessageBoxButton.YesNoCancel);
                    var dlgResult = DialogService.ShowDialog(promptQuestion);

                    // The don't-show choice is saved before the answer is checked, so it sticks
                    // even when the user then declines.
                    Settings.Default.SuppressPromptMailboxesAutomatchingSelection = promptQuestion.DontShowQuestion;
                    Settings.Default.Save();

                    if (false == dlgResult)
                    {
                        return;
                    }
                }

                // The last argument is false for IMAP sources; the same flag goes to the
                // processing data below.
                var settingsDlg = new DlgAutomatchOptionsViewModel(
                    m_migrationType, DialogService, MailboxCreationSettings, AutomatchSettings,
                    MigrateUsingCSV, m_connectionTarget, m_exchangeService, !(m_connectionSource is ImapConnection));

                if (false == DialogService.ShowDialog(settingsDlg))
                {
                    return;
                }

                // The options dialog returns both settings objects, which replace the current ones
                // before matching runs so matching and a later save use the same values.
                MailboxCreationSettings = settingsDlg.GetSettingsMigrationAction();
                AutomatchSettings = settingsDlg.GetSettingsAutomatach();

                var commonSettings =
                    new AutomatchProcessingData(
                            MailboxCreationSettings, AutomatchSettings, m_connectionTarget, !(m_connectionSource is ImapConnection));

                // The whole entry models are handed over, not just the source list built above.
                commonSettings.SourceMailboxes.AddRange(mailboxesToAutomatch);

                using (var automatchProcess = new DlgMailboxAutomatchingProcessViewModel(commonSettings, m_exchangeService, DialogService, m_migrationType))
                {
                    // Anything but an explicit true, including a closed or cancelled progress
                    // dialog, applies no results.
                    if (DialogService.ShowDialog(automatchProcess) != true)
                    {
                        return;
                    }

                    foreach (var record in automatchProcess.MatchingResult)
                    {
                        MailboxType mailboxType;

                        // The mailbox type is derived from the source class because a source ID
                        // alone can match several entries, for example a primary mailbox and its
                        // archive.
                        if (record.MigrationSource is MigrationSourcePublicFolders)
                        {
                            mailboxType = MailboxType.PublicFolders;
                        }
                        else if (record.MigrationSource is MigrationSourceMailboxArchive)
                        {
                            mailboxType = MailboxType.Archive;
                        }
                        else
                        {
                            mailboxType = MailboxType.Primary;
                        }

                        var entry = CurrentAssignments.FirstOrDefault(
                            x => (x.MigrationSource.SourceID.Equals(record.MigrationSource.SourceID)) && (x.SourceMailboxType == mailboxType));

                        if (entry != null)
                        {
                            // The old target is captured before AssignUser replaces it, so its
                            // license can be released under its old address.
                            var modelForCurrentEntryTargetMatch = entry.TargetMatching;
                            entry.AssignUser(record.TargetMailbox);

                            if (ApplicationInfo.IsOffice365)
                            {
                                if (modelForCurrentEntryTargetMatch != null)
                                {
                                    LicensingOptionPlanModel planModel = modelForCurrentEntryTargetMatch.LicensingOption as LicensingOptionPlanModel;

                                    if (planModel != null)
                                    {
                                        TenantLicensing.ReleaseLicense(planModel.PlanID, modelForCurrentEntryTargetMatch.EmailAddress);
                                    }
                                }

                                // AcquireLicense then chooses a licensing option for the newly
                                // assigned target.
                                AcquireLicense(entry);
                            }
                        }
                    }

                    // Office 365 targets that received public folders get the permission text with
                    // a help link; otherwise a plain warning appears whenever any processed source
                    // was public folders.
                    if ((m_connectionTarget is Office365Connection) &&
                        automatchProcess.MatchingResult
                            .Any(matching => (matching.MigrationSource is MigrationSourcePublicFolders) &&
                                (matching.TargetMailbox is TargetMatchingPublicFoldersModel)))
                    {
                        string publicFoldersPermissionsGrantInfoText = string.Format(Resources.IDS_WARNING_TARGET_PUBLIC_FOLDERS_O365, m_connectionTarget.SmtpAddress);

                        DlgTemplateMessageBoxViewModel dlgLearnMore = new DlgTemplateMessageBoxViewModel(
                            string.Format(Resources.IDS_JOB_USERS_DESCRIPTION_INFO_PUBLIC_FOLDERS_LICENSES, 100) + "\n\n" + publicFoldersPermissionsGrantInfoText,
                            CHelpConfigLoader<HelpConfig>.Load().UrlKBGrantPermissionsPublicFoldersECP);
                        DialogService.ShowDialog(dlgLearnMore);
                    }
                    else if (mailboxesToAutomatchList.OfType<MigrationSourcePublicFolders>().Any())
                    {
                        string publicFoldersPermissionsGrantInfoText = string.Format(Resources.IDS_JOB_USERS_DESCRIPTION_INFO_PUBLIC_FOLDERS_LICENSES, 100);

                        DialogService.MessageBoxService.ShowWarning(publicFoldersPermissionsGrantInfoText, MessageBoxButton.OK);
                    }
                }

                // Counters, Can flags and the dirty state are updated only after all results are
                // applied.
                RefreshSummartyStats();
                SetControlsEnabledState();
                IsDirty = true;
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.ShowError(string.Format(Resources.IDS_ERROR_OCCURRED, exc.Message));
            }
        }

        private void OnCommandMailboxCreationOptions()
        {
            try
            {
                // Creation options are refused for the Germany cloud and for CSV-driven jobs
                // before the dialog opens.
                if (!IsMailboxCreationSupported)
                {
                    DialogService.MessageBoxService.ShowInfo(Resources.IDS_MSG_MAILBOX_CREATION_NOT_SUPPORTED_IN_GERMANY);
                    return;
                }

                if (MigrateUsingCSV == true)
                {
                    DialogService.MessageBoxService.ShowInfo(Resources.IDS_WARNING_CREATE_MAILBOX_OPTION_DISABLED_IN_CSV_JOB);
                    return;
                }

                // The last argument is true only for MAPI or EWS sources.
                var dlg = new DlgMailboxCreationSettingsViewModel(
                    DialogService,
                    MailboxCreationSettings,
                    m_connectionTarget,
                    m_exchangeService,
                    ((m_connectionSource is MapiConnection) || (m_connectionSource is EwsConnection)));

                if (DialogService.ShowDialog(dlg) != true)
                {
                    return;
                }

                // Settings change only when the dialog returns true.
                MailboxCreationSettings = dlg.GetSettings();

                IsDirty = true;
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.ShowError(string.Format(Resources.IDS_ERROR_OCCURRED, exc.Message));
            }
        }

        /// <summary>
        /// Applies the chosen option to every selected entry: the plan license the entry held is
        /// released, a plan license is acquired if the new option is a plan, and the entry is
        /// deactivated for the none option and activated for any other.
        /// </summary>
        private void OnCommandLicenseChange(LicensingOptionModel model)
        {
            try
            {
                // Example: two entries on plan A switched to plan B release two A licenses and
                // acquire two B licenses under the same target addresses.
                foreach (MailboxMatchingEntryModel selectedItem in Selection)
                {
                    LicensingOptionPlanModel planModel = selectedItem.TargetMatching.LicensingOption as LicensingOptionPlanModel;

                    if (planModel != null)
                    {
                        TenantLicensing.ReleaseLicense(planModel.PlanID, selectedItem.TargetMatching.EmailAddress);
                    }

                    planModel = model as LicensingOptionPlanModel;

                    if (planModel != null)
                    {
                        TenantLicensing.AcquireLicense(planModel.PlanID, selectedItem.TargetMatching.EmailAddress);
                    }

                    selectedItem.TargetMatching.LicensingOption = model;

                    if (model is LicensingOptionNoneModel)
                    {
                        selectedItem.IsActive = false;
                    }
                    else
                    {
                        selectedItem.IsActive = true;
                    }
                }

                RefreshSummartyStats();
                IsDirty = true;
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.ShowError(exc.Message);
            }
        }

        /// <summary>
        /// Removes the target from every selected entry; in Office 365 mode a plan license is
        /// released first, while the old target's address is still available.
        /// </summary>
        private void OnCommandUnmatchTarget()
        {
            try
            {
                foreach (var entry in m_selection)
                {
                    if (ApplicationInfo.IsOffice365 && entry.TargetMatching != null)
                    {
                        LicensingOptionPlanModel planModel = entry.TargetMatching.LicensingOption as LicensingOptionPlanModel;

                        if (planModel != null)
                        {
                            TenantLicensing.ReleaseLicense(planModel.PlanID, entry.TargetMatching.EmailAddress);
                        }
                    }

                    entry.AssignUser(new TargetMatchingNoneModel());
                }

                RefreshSummartyStats();
                SetControlsEnabledState();
                IsDirty = true;
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.ShowError(exc.Message);
            }
        }

        private void OnCommandEnterAddressManually()
        {
            OnCommandEnterAddressManually(false);
        }

        private void OnCommandEnterArchiveAddressManually()
        {
            OnCommandEnterAddressManually(true);
        }

        /// <summary>
        /// Works on the first selected entry only and is shared by the primary and archive
        /// variants.
        /// </summary>
        private void OnCommandEnterAddressManually(bool bIsArchiveMailbox)
        {
            try
            {
                var entry = m_selection.FirstOrDefault();

                if (entry == null)
                {
                    return;
                }

                string emailAddress = string.Empty;

                // The current address is offered for editing only when the target is an existing
                // mailbox or archive; any other target starts the dialog blank.
                if (entry.TargetMatching as TargetMatchingMailboxModel != null || entry.TargetMatching as TargetMatchingArchiveMailboxModel != null)
                {
                    emailAddress = entry.TargetMatching.EmailAddress;
                }

                var dlg = new DlgTargetMailboxAddressEditorViewModel(emailAddress, m_connectionTarget, m_exchangeService, DialogService, DialogService.MessageBoxService, bIsArchiveMailbox);


                if (DialogService.ShowDialog(dlg) == false)
                {
                    return;
                }

                TargetMatchingModel newMatch;

                // The new target is marked manual and active, wrapping the address from the dialog
                // in an archive or a mailbox target.
                if (bIsArchiveMailbox)
                {
                    newMatch = new TargetMatchingArchiveMailboxModel(
                        true, new MigrationTargetSmtpArchive(dlg.EmailAddress), new MatchingDescription(MatchingMode.Manual)) { IsActive = true };
                }
                else
                {
                    newMatch = new TargetMatchingMailboxModel(
                        true, new MigrationTargetSmtpMailbox(dlg.EmailAddress), new MatchingDescription(MatchingMode.Manual)) { IsActive = true };
                }

                // Kept so its plan license can be released under the old address after the new
                // target is assigned.
                TargetMatchingModel oldMatch = entry.TargetMatching;

                entry.AssignUser(newMatch);

                if (ApplicationInfo.IsOffice365 && oldMatch != null)
                {
                    LicensingOptionPlanModel planModel = oldMatch.LicensingOption as LicensingOptionPlanModel;

                    if (planModel != null)
                    {
                        TenantLicensing.ReleaseLicense(planModel.PlanID, oldMatch.EmailAddress);
                    }
                }

                RefreshSummartyStats();
                SetControlsEnabledState();
                IsDirty = true;
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.Show(exc);
            }
        }

        /// <summary>
        /// Builds the same processing data as automatching so the report describes the current
        /// settings, then opens the generated file with Process.Start.
        /// </summary>
        private void OnCommandShowHtmlReport()
        {
            try
            {
                var commonSettings =
                    new AutomatchProcessingData(
                            MailboxCreationSettings, AutomatchSettings, m_connectionTarget,
                            !(m_connectionSource is ImapConnection));

                var fileName = AutomatchReportGenerator.CreateReport(commonSettings, CurrentAssignments, m_connectionSource, m_strJobName);

                var startInfo = new ProcessStartInfo(fileName);

                Process.Start(startInfo);
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.ShowError(exc.Message);
            }
        }

        /// <summary>
        /// Downloads the tenant's license plans, stores them in the licensing cache and merges them
        /// into TenantLicensing.
        /// </summary>
        private void OnCommandRefreshLicense()
        {
            TenantLicensingModel liceningInfo;

            try
            {
                liceningInfo = null;

                using (var dialog = new DlgOperationProgressSimpleViewModel(ApplicationInfo.Name, Resources.IDS_OPERATION_NAME_DOWNLOADING_TENANT_LICENSES))
                {
                    // The operation runs inside the progress dialog and waits for the async
                    // download with GetAwaiter().GetResult(), passing CancellationToken.None.
                    dialog.Operation = (progress, cancellation) =>
                    {
                        ITenantLicensingUpdater licensingUpdater =
                            new TenantLicensingUpdater(m_exchangeService);

                        liceningInfo = licensingUpdater.DownloadTenantLicenseInfoAsync(
                            m_connectionTarget as Office365Connection, CancellationToken.None)
                            .GetAwaiter()
                            .GetResult();
                    };

                    if (DialogService.ShowDialog(dialog) == false)
                    {
                        return;
                    }
                }

                // The cache entry is keyed by the target connection's ID.
                var cacheManager = new TenantsLicensingCacheManager();

                cacheManager.Update(
                    new TenantsLicensingCacheItem(
                        m_connectionTarget.ID,
                        liceningInfo.Plans.Select(
                            p => new LicensingPlanDescription(p.PlanID, p.PlanName, p.TotalLicensesCount, p.AvailableLicensesCount))));

                // Starts with every known plan ID; IDs found in the download are removed from this
                // set, and whatever remains is removed from TenantLicensing.
                var licencingPlansToRemove = new HashSet<Guid>(TenantLicensing.Plans.Select(p => p.PlanID));

                // Example: known plans A and B, downloaded plans B and C: C is added, B gets the
                // new counts, and A is removed below.
                foreach (var plan in liceningInfo.Plans)
                {
                    var planModel = TenantLicensing.Plans.FirstOrDefault(p => p.PlanID == plan.PlanID);

                    if (planModel == null)
                    {
                        TenantLicensing.Plans.Add(plan);
                    }
                    else
                    {
                        planModel.UpdateLicensesCount(plan.TotalLicensesCount, plan.AvailableLicensesCount);

                        licencingPlansToRemove.Remove(planModel.PlanID);
                    }
                }

                foreach (var plan in licencingPlansToRemove)
                {
                    TenantLicensing.Plans.RemoveAll(p => p.PlanID == plan);
                }

                // Refresh runs after the plan list is complete.
                TenantLicensing.Refresh();
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.ShowError(exc.Message);
            }
        }

        private void OnCommandMatchExistingUser()
        {
            MatchExistingMailbox(false);
        }

        private void OnCommandMatchExistingArchive()
        {
            MatchExistingMailbox(true);
        }

        /// <summary>
        /// Matches the single selected entry to a target picked from the target server; the flag
        /// chooses whether the picker looks for archives.
        /// </summary>
        private void MatchExistingMailbox(bool bTargetIsArchiveMailbox)
        {
            try
            {
                // Needs exactly one selected entry; SetControlsEnabledState disables the bound
                // commands in other cases.
                if (m_selection == null || m_selection.Count != 1)
                {
                    return;
                }

                var entry = m_selection.FirstOrDefault();

                if (entry == null)
                {
                    return;
                }

                // Entries that already have a target and whose migration is not completed need the
                // user's confirmation first.
                if (!UserIsAlreadyMigrated(entry))
                {
                    return;
                }

                // Is public folders migration?
                if (entry.MigrationSource is MigrationSourcePublicFolders && entry.TargetMatching is TargetMatchingNoneModel)
                {
                    // Public folder sources without a target get the public folders warning before
                    // the picker opens.
                    string publicFoldersPermissionsGrantInfoText = string.Format(Resources.IDS_JOB_USERS_DESCRIPTION_INFO_PUBLIC_FOLDERS_LICENSES, 100);
                    DialogService.MessageBoxService.ShowWarning(publicFoldersPermissionsGrantInfoText, MessageBoxButton.OK);
                }

                bool bSourceIsArchiveMailbox = (entry.MigrationSource as MigrationSourceMailboxArchive != null);

                TargetMatchingModel newTraget;

                using (var userPicker = new DlgTargetUserPickerViewModel(DialogService, m_exchangeService, m_connectionTarget, bSourceIsArchiveMailbox, bTargetIsArchiveMailbox))
                {
                    if (DialogService.ShowDialog(userPicker) == false)
                    {
                        return;
                    }

                    // Every picked target is marked as a manual match, whatever mode the picker
                    // gave it.
                    newTraget = userPicker.SelectedMatching;
                    newTraget.Description.Mode = MatchingMode.Manual;
                }

                var oldTarget = entry.TargetMatching;

                bool bIsTargetePublicFolders = newTraget is TargetMatchingPublicFoldersModel;

                // The Office 365 public folder permission text is shown only when public folders
                // replace a target of another kind.
                if ((m_connectionTarget is Office365Connection) && bIsTargetePublicFolders && (!(oldTarget is TargetMatchingPublicFoldersModel)))
                {
                    string infoPermissionsPublicFolderText = string.Format(
                        Resources.IDS_WARNING_TARGET_PUBLIC_FOLDERS_O365, m_connectionTarget.SmtpAddress);

                    DlgTemplateMessageBoxViewModel dlgLearnMore =
                        new DlgTemplateMessageBoxViewModel(
                            infoPermissionsPublicFolderText, CHelpConfigLoader<HelpConfig>.Load().UrlKBGrantPermissionsPublicFoldersECP);
                    DialogService.ShowDialog(dlgLearnMore);
                }

                // Mailbox, archive and public folder targets are assigned directly; user targets
                // go through AcquireExistingTarget, and its refusal leaves the entry and licenses
                // untouched.
                if ((newTraget is TargetMatchingMailboxModel || newTraget is TargetMatchingArchiveMailboxModel) || bIsTargetePublicFolders)
                {
                    entry.AssignUser(newTraget);

                }
                else if (!AcquireExistingTarget(entry, newTraget as TargetMatchingUserModel))
                {
                    return;
                }

                // In Office 365 mode the old target's plan license is released before
                // AcquireLicense picks one for the new target.
                if (ApplicationInfo.IsOffice365)
                {
                    // Assign license to new assigned target.
                    if (oldTarget != null)
                    {
                        LicensingOptionPlanModel planModel = oldTarget.LicensingOption as LicensingOptionPlanModel;

                        if (planModel != null)
                        {
                            TenantLicensing.ReleaseLicense(planModel.PlanID, oldTarget.EmailAddress);
                        }
                    }

                    AcquireLicense(entry);
                }

                SetControlsEnabledState();
                // Raises change notifications for all properties, which also refreshes the
                // counters.
                OnAnyPropertyChanged();

                IsDirty = true;

            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.ShowError(exc.Message);
            }
        }

        /// <summary>
        /// Creates a new user and mailbox as the target of the single selected entry.
        /// </summary>
        private void OnCommandNewTargetMailbox()
        {
            try
            {
                if (!IsMailboxCreationSupported)
                {
                    DialogService.MessageBoxService.ShowInfo(Resources.IDS_MSG_MAILBOX_CREATION_NOT_SUPPORTED_IN_GERMANY);
                    return;
                }

                if (MigrateUsingCSV == true)
                {
                    DialogService.MessageBoxService.ShowInfo(Resources.IDS_WARNING_CREATE_MAILBOX_OPTION_DISABLED_IN_CSV_JOB);
                    return;
                }

                // Exactly one entry must be selected; the Count() call counts the list's items.
                if (m_selection.Count() != 1)
                {
                    return;
                }

                var entry = m_selection.FirstOrDefault();

                if (entry == null)
                {
                    return;
                }

                // Archive sources only get a warning with a help link; the command still
                // continues.
                if (entry.MigrationSource is MigrationSourceMailboxArchive)
                {
                    DialogService.ShowDialog(new DlgTemplateMessageBoxViewModel(
                        Resources.IDS_DLG_MAILBOX_MATCHING_EDITOR_CAN_CREATE_ONLY_PRIMARY_MAILBOXES,
                        Urls.UrlKBLearnMoreEnableArchiveMailbox, MessageBoxImage.Warning));
                }

                if (!UserIsAlreadyMigrated(entry))
                {
                    return;
                }

                // An existing new-mailbox target is passed so the editor starts from it; any other
                // target passes null.
                if (!AcquireNewTargetUser(entry, entry.TargetMatching as TargetMatchingNewMailboxModel))
                {
                    return;
                }

                // In Office 365 mode AcquireLicense handles the license; no old license is
                // released here because AcquireNewTargetUser already handles address changes.
                if (ApplicationInfo.IsOffice365)
                {
                    // Assign license to new assigned target.
                    AcquireLicense(entry);
                }

                SetControlsEnabledState();
                OnAnyPropertyChanged();

                IsDirty = true;
            }
            catch
            {
                DialogService.MessageBoxService.ShowError(Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Edits the target of the single selected entry; existing mailbox, archive and public
        /// folder targets end the command without a dialog.
        /// </summary>
        private void OnCommandEditSelectedTargetMailbox()
        {
            try
            {
                if (m_selection.Count() != 1)
                {
                    return;
                }

                var entry = m_selection.FirstOrDefault();

                if (entry == null)
                {
                    return;
                }

                if ((entry.TargetMatching as TargetMatchingMailboxModel != null) ||
                    (entry.TargetMatching as TargetMatchingArchiveMailboxModel != null) ||
                    (entry.TargetMatching as TargetMatchingPublicFoldersModel != null))
                {
                    return;
                }

                // A migration that is not completed only raises a warning; editing continues.
                if (MigrationStatus.Completed != entry.Statistics.Condition.Status)
                {
                    DialogService.MessageBoxService.ShowWarning(Resources.IDS_QUESTION_EDIT_MAILBOX_INPROGRESS, MessageBoxButton.OK);
                }

                // New-mailbox targets reopen the new-user editor; all other targets go to
                // AcquireExistingTarget.
                if (m_selection.FirstOrDefault().TargetMatching as TargetMatchingNewMailboxModel != null)
                {
                    if (!AcquireNewTargetUser(entry, m_selection.FirstOrDefault().TargetMatching as TargetMatchingNewMailboxModel))
                    {
                        return;
                    }
                }
                else
                {
                    if (!AcquireExistingTarget(entry, m_selection.FirstOrDefault().TargetMatching as TargetMatchingUserModel))
                    {
                        return;
                    }
                }

                SetControlsEnabledState();
                OnAnyPropertyChanged();

                IsDirty = true;
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.Show(exc, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// A failure to start the help address is logged before the generic error is shown.
        /// </summary>
        private void OnCommandOpenLearnMoreWebsite()
        {
            try
            {
                var startInfo = new ProcessStartInfo(Urls.HelpMigrationJobAutomatching);

                Process.Start(startInfo);
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);

                DialogService.MessageBoxService.ShowError(Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Shows the details text, falling back to the preview text; if both are null or empty
        /// nothing opens.
        /// </summary>
        private void OnCommandOpenDetailWindow(MatchingDescription description)
        {
            try
            {
                string strPreCalcMessage = description.Details;

                if (string.IsNullOrEmpty(strPreCalcMessage))
                {
                    strPreCalcMessage = description.Preview;
                }

                if (string.IsNullOrEmpty(strPreCalcMessage))
                {
                    return;
                }

                var calcPreview = new DlgAutomatchDetailsViewModel(strPreCalcMessage);

                DialogService.ShowDialog(calcPreview);
            }
            catch (Exception exc)
            {
                DialogService.MessageBoxService.ShowError(exc.Message);
            }
        }

        /// <summary>
        /// The counters are computed properties, so after any change to entries their change
        /// notifications must be raised here.
        /// </summary>
        private void RefreshSummartyStats()
        {
            OnPropertyChanged(nameof(TotalUserCreateCount));
            OnPropertyChanged(nameof(TotalMailboxCreateCount));
            OnPropertyChanged(nameof(TotalNotMatchedCount));
            OnPropertyChanged(nameof(TotalMigratedCount));
            OnPropertyChanged(nameof(TotalManualMatch));
            OnPropertyChanged(nameof(NotAutomatched));
            OnPropertyChanged("AlreadyMatchCount");
            OnPropertyChanged(nameof(AutomatchedCount));
        }

        /// <summary>
        /// Passes when a creation password is set or when no entry targets a new mailbox; only the
        /// combination of a missing password and a pending mailbox creation fails.
        /// </summary>
        private bool ValidateCreateMailboxPassword()
        {
            bool bPasswordMissing = string.IsNullOrWhiteSpace(MailboxCreationSettings.Password.ToString());

            if (!bPasswordMissing)
            {
                return true;
            }

            var exist = CurrentAssignments
                .Any(element => element.TargetMatching as
                    TargetMatchingNewMailboxModel != null);

            return !exist;
        }

        /// <summary>
        /// Returns false either when the user cancels the password dialog or when invalid addresses
        /// remain; in both cases nothing is saved.
        /// </summary>
        private bool ValidateUsers()
        {
            if (!ValidateCreateMailboxPassword())
            {
                // The warning is followed by the creation settings dialog so the password can be
                // entered on the spot.
                DialogService.MessageBoxService.ShowWarning(Resources.IDS_WARNING_CREATE_USER_PASSWORD_EMPTY);

                var dlg = new DlgMailboxCreationSettingsViewModel(
                    DialogService, MailboxCreationSettings, m_connectionTarget, m_exchangeService,
                    (m_connectionSource is MapiConnection) || (m_connectionSource is EwsConnection));

                if (DialogService.ShowDialog(dlg) != true)
                {
                    return false;
                }

                MailboxCreationSettings = dlg.GetSettings();
            }

            // Checks every entry, not only the selection.
            var invalidateEmailAddresses = new List<string>();

            foreach (var matching in CurrentAssignments)
            {
                // No-target entries, empty addresses and public folder targets are skipped; any
                // other address that EmailValidator rejects is collected.
                if ((matching.TargetMatching as TargetMatchingNoneModel == null) &&
                    !string.IsNullOrEmpty(matching.TargetMatching.EmailAddress) &&
                    !(matching.TargetMatching as TargetMatchingPublicFoldersModel != null) && 
                    !EmailValidator.IsValidEmailAddress(matching.TargetMatching.EmailAddress))
                {
                    invalidateEmailAddresses.Add(matching.TargetMatching.EmailAddress);
                }
            }

            // All invalid addresses are shown in one list and the save stops.
            if (invalidateEmailAddresses.Any())
            {
                var message = Resources.IDS_MSGBOX_LIST_TITLE_INVALIDATE_EMAIL;

                var dialog = new DlgListMessageBoxViewModel(
                    message, invalidateEmailAddresses, MessageBoxButton.OK);

                DialogService.ShowDialog(dialog);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases whatever plan license the entry's current target holds, then sets its licensing
        /// option from the target kind.
        /// </summary>
        private void AcquireLicense(MailboxMatchingEntryModel entry)
        {
            LicensingOptionPlanModel planModel =
                entry.TargetMatching.LicensingOption as LicensingOptionPlanModel;

            if (planModel != null)
            {
                TenantLicensing.ReleaseLicense(planModel.PlanID, entry.TargetMatching.EmailAddress);
            }

            // Existing mailboxes, archives and public folders get the existing option and take no
            // plan license.
            if ((entry.TargetMatching as TargetMatchingMailboxModel != null) ||
                (entry.TargetMatching as TargetMatchingArchiveMailboxModel != null) ||
                (entry.TargetMatching as TargetMatchingPublicFoldersModel != null))
            {
                entry.TargetMatching.LicensingOption = new LicensingOptionExistingModel();
            }
            else if ((entry.TargetMatching as TargetMatchingNewMailboxModel != null) ||
             (entry.TargetMatching as TargetMatchingUserModel != null))
            {
                // Picks the first plan with licenses left, else the first plan at all;
                // Enumerable.First throws when Plans is empty, and the calling command shows that
                // error. Example: plans A with 0 and B with 3 available gives B.
                var modelLicensePlant = TenantLicensing.Plans.FirstOrDefault(p => p.AvailableLicensesCount > 0);
                if (modelLicensePlant == null)
                {
                    modelLicensePlant = TenantLicensing.Plans.First();
                }

                var licensePlan = new LicensePlan(modelLicensePlant.PlanID, modelLicensePlant.PlanName);
                TenantLicensing.AcquireLicense(
                    modelLicensePlant.PlanID, entry.TargetMatching.EmailAddress);

                entry.TargetMatching.LicensingOption =
                    new LicensingOptionPlanModel(licensePlan);
            }
            else
            {
                // Any other target kind gets the none option.
                entry.TargetMatching.LicensingOption = new LicensingOptionNoneModel();
            }
        }

        /// <summary>
        /// Sets which commands the view enables from the current selection.
        /// </summary>
        private void SetControlsEnabledState()
        {
            // Example: two selected entries, one without a target and one with a mailbox, enable
            // unmatch but disable all single-entry actions below.
            CanUnmatchMailbox = m_selection.Any(
                x => x.TargetMatching as TargetMatchingNoneModel == null);

            if (m_selection.Count != 1)
            {
                CanCreateNewTargetMailbox = false;
                CanAddNewExistingUserMailbox = false;
                CanAddNewExistingArchiveMailbox = false;
                CanEditSelectedMailbox = false;

                return;
            }

            CanCreateNewTargetMailbox = true;
            CanAddNewExistingUserMailbox = true;
            CanAddNewExistingArchiveMailbox = true;

            var entry = m_selection.FirstOrDefault();

            // A single entry without a target can be given one but cannot be edited or unmatched.
            if (entry == null || entry.TargetMatching as TargetMatchingNoneModel != null)
            {
                CanEditSelectedMailbox = false;
                CanUnmatchMailbox = false;
                return;
            }

            bool bCanEdit = true;

            // Mailbox, archive and public folder targets are never editable; in Office 365 mode
            // only new-mailbox targets are, while elsewhere user targets are too.
            if ((ApplicationInfo.IsOffice365 && entry.TargetMatching as TargetMatchingNewMailboxModel == null) || (entry.TargetMatching as TargetMatchingMailboxModel != null ||
                entry.TargetMatching as TargetMatchingArchiveMailboxModel != null ||
                entry.TargetMatching as TargetMatchingPublicFoldersModel != null))
            {
                bCanEdit = false;
            }

            CanEditSelectedMailbox = bCanEdit;
        }

        /// <summary>
        /// Opens the new-user editor for the record, prompting first for creation settings when the
        /// password is blank; returns false if any dialog is refused.
        /// </summary>
        private bool AcquireNewTargetUser(
            MailboxMatchingEntryModel record, TargetMatchingNewMailboxModel target = null)
        {
            bool bPasswordMissing =
                string.IsNullOrWhiteSpace(MailboxCreationSettings.Password.ToString());

            if (bPasswordMissing)
            {
                var passwordSettings = new DlgMailboxCreationSettingsViewModel(
                    DialogService, MailboxCreationSettings, m_connectionTarget, m_exchangeService,
                    m_connectionSource is MapiConnection || m_connectionSource is EwsConnection);

                if (DialogService.ShowDialog(passwordSettings) != true)
                {
                    return false;
                }

                MailboxCreationSettings = passwordSettings.GetSettings();
            }

            // Only a passed target supplies a licensing option to carry over; with null it stays
            // null.
            LicensingOptionModel model = null;

            DlgNewUserEditorViewModel dlg;

            if (target == null)
            {
                dlg = new DlgNewUserEditorViewModel(
                    DialogService, m_exchangeService, MailboxCreationSettings, m_connectionTarget,
                    record.MigrationSource as MigrationSourceMailbox);
            }
            else
            {
                model = target.LicensingOption;

                dlg = new DlgNewUserEditorViewModel(
                    DialogService, m_exchangeService, MailboxCreationSettings,
                    m_connectionTarget,
                    record.MigrationSource as MigrationSourceMailbox,
                    target);
            }

            // The address is read before the dialog opens so a change made in it can be detected.
            string strOldEmailAddress = dlg.EmailAddress;

            if (DialogService.ShowDialog(dlg) == false)
            {
                return false;
            }

            MailboxCreationSettings = dlg.GetSettings();

            target = dlg.Result;

            LicensingOptionPlanModel planModel = model as LicensingOptionPlanModel;

            // Example: the old address is a@x, the dialog returns b@x, and the old option is plan
            // P: P is released under a@x and the option is cleared. An unchanged address, compared
            // without case, keeps the option.
            if (!string.Equals(strOldEmailAddress, dlg.EmailAddress, StringComparison.OrdinalIgnoreCase) && planModel != null)
            {
                TenantLicensing.ReleaseLicense(
                    planModel.PlanID, strOldEmailAddress);

                target.LicensingOption = null;
            }
            else
            {
                target.LicensingOption = model;
            }

            record.AssignUser(target);

            return true;
        }

        /// <summary>
        /// In Office 365 mode the target is assigned at once with its user principal name as email
        /// address; elsewhere the existing-user editor has to be confirmed first.
        /// </summary>
        private bool AcquireExistingTarget(
            MailboxMatchingEntryModel record, TargetMatchingUserModel target)
        {
            if (ApplicationInfo.IsOffice365)
            {
                target.EmailAddress = target.UserPrincipalName;
                record.AssignUser(target);

                return true;
            }

            var dlg = new DlgExistingUserEditorViewModel(
                DialogService, m_exchangeService, MailboxCreationSettings,
                m_connectionTarget,
                record.MigrationSource as MigrationSourceMailbox, target, false);
            {
                if (DialogService.ShowDialog(dlg) == false)
                {
                    return false;
                }

                target = dlg.Result;

                record.AssignUser(target);

                MailboxCreationSettings = dlg.GetSettings();

                return true;
            }
        }

        /// <summary>
        /// Writes the edited assignments into MailboxesMatchings, then sends removals, updates and
        /// the job settings to the job service.
        /// </summary>
        private void Store()
        {
            // Each entry produces a fresh assignment object, later matched to its stored
            // counterpart by AssignmentID.
            var newMailboxesAssignment = CurrentAssignments.Select(x => x.GetMigrationAssignment()).ToList();

            var unregisteredAssignmentId = new List<Guid>();

            foreach (var newAssignment in newMailboxesAssignment)
            {
                var oldAssignment = MailboxesMatchings.FirstOrDefault(x => x.AssignmentID.Equals(newAssignment.AssignmentID));

                if (oldAssignment != null)
                {
                    var oldTarget = oldAssignment.MigrationTarget as MigrationTargetMailbox;
                    var newTarget = newAssignment.MigrationTarget as MigrationTargetMailbox;

                    // An enabled assignment whose mailbox target changed address or class is
                    // collected for unregistration; the address test is an ordinal, case-sensitive
                    // string comparison. Example: a@x becoming b@x is collected, a@x staying a@x
                    // with the same class is not.
                    if (newAssignment.Enabled && (oldTarget != null) && (newTarget != null))
                    {
                        if (oldTarget.EmailAddress != newTarget.EmailAddress || oldTarget.GetType() != newTarget.GetType())
                        {
                            unregisteredAssignmentId.Add(newAssignment.AssignmentID);
                        }
                    }

                    // Target, description and enabled flag are copied onto the stored object, so
                    // MailboxesMatchings holds the edits.
                    oldAssignment.MigrationTarget = newAssignment.MigrationTarget;
                    oldAssignment.MatchingDescription = newAssignment.MatchingDescription;
                    oldAssignment.Enabled = newAssignment.Enabled;
                }
            }

            var facade = m_serviceMigrationJobs.MigrationJobs.FirstOrDefault(x => x.ID.Equals(m_jobID));

            // Without a loaded job matching m_jobID nothing is written to the service.
            if (facade == null)
            {
                return;
            }

            // Changed assignments are unregistered before the update, so only new targets stay
            // registered.
            m_serviceMigrationJobs.UnregisterMigrationAssignments(m_jobID, unregisteredAssignmentId);
            m_serviceMigrationJobs.UpdateMigrationAssignments(m_jobID, MailboxesMatchings);

            // The settings as last changed in this dialog go to the job, which is then registered
            // again from the job object.
            facade.MailboxCreationSettings = MailboxCreationSettings;
            facade.AutomatchSettings = AutomatchSettings;

            // Rewrite job description file.
            m_serviceMigrationJobs.RegisterMigrationJob(facade.GetMigrationJob());
        }

        /// <summary>
        /// Returns null when the format has no target-domain placeholder; otherwise returns a copy
        /// where each such placeholder is replaced by exact text holding the domain taken from the
        /// target connection's user principal name.
        /// </summary>
        private PlaceholdersCollection RefreshMailboxCreationFormats(PlaceholdersCollection format)
        {
            var find = format.Where(x => x as PlaceholderTargetDomain != null);

            if (!find.Any())
            {
                return null;
            }

            var collection = new PlaceholdersCollection(format);

            foreach (var item in find)
            {
                // Indices come from the original format; each replacement swaps one item for one,
                // so positions in the copy stay aligned. Example: a target-domain placeholder at
                // index 2 is removed at 2 and the exact text is inserted at 2.
                var index = format.IndexOf(item);

                collection.RemoveAt(index);
                collection.Insert(index, new PlaceholderExactText(UserPrincipalName.ExtractDomain(m_connectionTarget.UserPrincipalName)));
            }

            return collection;
        }

        /// <summary>
        /// Returns true without asking when the entry has no target or its migration is completed;
        /// otherwise it asks, and only a false dialog result refuses.
        /// </summary>
        private bool UserIsAlreadyMigrated(MailboxMatchingEntryModel record)
        {
            if (record.TargetMatching as TargetMatchingNoneModel != null ||
                record.Statistics.Condition.Status == MigrationStatus.Completed)
            {
                return true;
            }

            var learMore = new DlgTemplateMessageBoxViewModel(
                "MatchingEditorMatchAndMigrateAgain",
                CHelpConfigLoader<HelpConfig>.Load().UrlChangeMailboxMsgBox, MessageBoxButton.YesNoCancel);

            if (DialogService.ShowDialog(learMore) == false)
            {
                return false;
            }

            return true;
        }

        private bool m_bIsDirty;
        /// <summary>
        /// Set once a save succeeds and never cleared, so OnClosing can report a save made earlier
        /// in the dialog.
        /// </summary>
        private bool m_bIsSaved;
        private bool m_bCanCreateNewTargetMailbox = true;
        private bool m_bCanAddNewExistingUserMailbox = true;
        private bool m_bCanAddNewExistingArchiveMailbox;
        private readonly IMigrationExchangeService m_exchangeService;
        private bool m_bCandEditSelectedMailbox;
        private bool m_bCanUnmatchMailbox = true;

        private IServiceMigrationJobs m_serviceMigrationJobs;
        internal IConsoleSettingsService m_serviceConsoleSettings;
        private Guid m_jobID;
        private string m_strJobName;
        private EwsConnection m_connectionTarget;
        private Connection m_connectionSource;
        private MigrationType m_migrationType;
        /// <summary>
        /// Shared with the Selection property; the setter clears and refills this same list.
        /// </summary>
        private List<MailboxMatchingEntryModel> m_selection = new List<MailboxMatchingEntryModel>();
    }
}
