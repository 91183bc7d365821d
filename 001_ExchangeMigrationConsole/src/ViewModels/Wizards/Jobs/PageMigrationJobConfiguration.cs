/*
 * Wizard page logic for choosing which mailbox kinds a migration job moves: primary only, archive
 * only, or both. A shared abstract base keeps the job's configuration model and checks that an
 * archive migration uses an EWS source connection. The concrete page mirrors the configuration's
 * MigrationType flags in three selection booleans. Before a switch that affects existing
 * assignments it asks for confirmation through CanChangeSourceType. After each accepted change it
 * raises SoruceTypeChanged and recomputes the tenant-to-tenant archive flag. On leaving, the
 * selection is written back into MigrationType and the connection check runs before the base page
 * may close.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.ViewModels.Dialogs;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    /// <summary>
    /// Base for job wizard pages that edit a MigrationJobConfigurationModel; derived pages read and
    /// write it through Configuration.
    /// </summary>
    abstract class PageMigrationJobConfiguration : PageBaseViewModel
    {
        #region Constructor

        protected PageMigrationJobConfiguration(string strTitle, MigrationJobConfigurationModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(strTitle, serviceDialogs, serviceMessageBox)
        {
            // Guard at construction, so derived pages can dereference Configuration without their
            // own null checks.
            Ensure.ParamNotNull(configuration, nameof(configuration));

            Configuration = configuration;
        }

        #endregion

        #region Members

        protected   MigrationJobConfigurationModel  Configuration { get; private set; }

        /// <summary>
        /// Shows a help-linked warning and returns false only when archive mailboxes are requested
        /// and the connection exists but is not an EwsConnection. A null connection or a
        /// primary-only migration passes. Example: true with a non-EWS connection gives the dialog
        /// and false; the same connection with false gives true.
        /// </summary>
        protected   bool    CheckConnectionMatchArchiveMailboxes(bool bMigrateArchiveMailboxes, Connection connection)
        {
            if  (   (bMigrateArchiveMailboxes)
                &&  (connection != null)
                &&  (!(connection is C2ExchangeMigration.Common.Settings.Connections.EwsConnection))    )
            {
                DlgTemplateMessageBoxViewModel  dlg =
                    new DlgTemplateMessageBoxViewModel(Properties.Resources.IDS_JOB_WIZARD_CONNECTION_DONT_MATCH_ARCHIVE_MAILBOXES,
                                                       Common.Urls.HelpMigrationJobNotEwsDontMatchArchiveMailboxes,
                                                       System.Windows.MessageBoxImage.Exclamation);


                ServiceDialogs.ShowDialog(dlg);
                return false;
            }

            return true;
        }

        #endregion
    }


    /// <summary>
    /// Mailbox-type page; the three IsSelected properties form one choice, whose result is stored
    /// in Configuration.MigrationType when the page is left.
    /// </summary>
    internal class PageSourceTypeViewModel : PageMigrationJobConfiguration
    {
        #region Fields

        /// <summary>
        /// Used only to find the job being edited, so the confirmation text can reflect whether it
        /// already exists or has started.
        /// </summary>
        private readonly    ExchangeMigration.Console.Services.IServiceMigrationJobs    m_serviceMigrationJobs;
                            bool                                                        m_bIsSelectedMigratePrimaryMailboxes = true;
                            bool                                                        m_bIsSelectedMigrateArchiveMailboxes;
                            bool                                                        m_bIsSelectedMigratePrimaryAndArchiveMailboxes;
                            /// <summary>
                            /// Cached result of CheckMigratingTenantToTenantArchiveMailboxes,
                            /// refreshed after every accepted selection change.
                            /// </summary>
                            bool m_bIsMigratingTenantToTenantArchiveMailboxes;

        #endregion

        #region Constructor

        public PageSourceTypeViewModel(MigrationJobConfigurationModel configuration, ExchangeMigration.Console.Services.IServiceMigrationJobs serviceMigrationJobs, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base("Mailbox types", configuration, serviceDialogs, serviceMessageBox)
        {
            Ensure.ParamNotNull(serviceMigrationJobs, nameof(serviceMigrationJobs));

            m_serviceMigrationJobs = serviceMigrationJobs;
            // Each of the three flags matches exactly one flag combination: Primary alone, Archive
            // alone, or both. If MigrationType has neither flag, all three end up false and the
            // field initialiser's true is overwritten.
            m_bIsSelectedMigratePrimaryMailboxes = ((Configuration.MigrationType.HasFlag(C2ExchangeMigration.Common.Settings.MigrationType.PrimaryMailboxes)) && (!Configuration.MigrationType.HasFlag(C2ExchangeMigration.Common.Settings.MigrationType.ArchiveMailboxes)));
            m_bIsSelectedMigrateArchiveMailboxes = (!(Configuration.MigrationType.HasFlag(C2ExchangeMigration.Common.Settings.MigrationType.PrimaryMailboxes)) && (Configuration.MigrationType.HasFlag(C2ExchangeMigration.Common.Settings.MigrationType.ArchiveMailboxes)));
            m_bIsSelectedMigratePrimaryAndArchiveMailboxes = ((Configuration.MigrationType.HasFlag(C2ExchangeMigration.Common.Settings.MigrationType.PrimaryMailboxes)) && (Configuration.MigrationType.HasFlag(C2ExchangeMigration.Common.Settings.MigrationType.ArchiveMailboxes)));

            // Must run after the three selection fields are set, because the check reads them.
            m_bIsMigratingTenantToTenantArchiveMailboxes = CheckMigratingTenantToTenantArchiveMailboxes();
        }

        #endregion

        #region Properties

        public bool IsSelectedMigratePrimaryMailboxes
        {
            get
            {
                return m_bIsSelectedMigratePrimaryMailboxes;
            }

            // Switching to primary-only calls CanChangeSourceType(false), which asks for
            // confirmation when archive assignments exist. A refusal leaves the field unchanged
            // and raises nothing; setting false is never checked.
            set
            {
                if  (value != m_bIsSelectedMigratePrimaryMailboxes)
                {
                    if (!(value && !CanChangeSourceType(false)))
                    {
                        SetProperty(ref m_bIsSelectedMigratePrimaryMailboxes, value);
                        OnSourceMailboxesChanged();
                        IsMigratingTenantToTenantArchiveMailboxes = CheckMigratingTenantToTenantArchiveMailboxes();
                    }
                }
            }
        }

        public bool IsSelectedMigrateArchiveMailboxes
        {
            get
            {
                return m_bIsSelectedMigrateArchiveMailboxes;
            }

            // Archive-only counterpart: CanChangeSourceType(true) asks for confirmation when some
            // counted assignment has a source that is not an archive.
            set
            {
                if  (value != m_bIsSelectedMigrateArchiveMailboxes)
                {
                    if (!(value && !CanChangeSourceType(true)))
                    {
                        SetProperty(ref m_bIsSelectedMigrateArchiveMailboxes, value);
                        OnSourceMailboxesChanged();
                        IsMigratingTenantToTenantArchiveMailboxes = CheckMigratingTenantToTenantArchiveMailboxes();
                    }
                }
            }
        }

        public bool IsSelectedMigratePrimaryAndArchiveMailboxes
        {
            get
            {
                return m_bIsSelectedMigratePrimaryAndArchiveMailboxes;
            }

            // Selecting both kinds runs no confirmation, unlike the two single-kind setters.
            set
            {
                if  (value != m_bIsSelectedMigratePrimaryAndArchiveMailboxes)
                {
                    SetProperty(ref m_bIsSelectedMigratePrimaryAndArchiveMailboxes, value);
                    OnSourceMailboxesChanged();
                    IsMigratingTenantToTenantArchiveMailboxes = CheckMigratingTenantToTenantArchiveMailboxes();
                }
            }
        }

        public bool IsMigratingTenantToTenantArchiveMailboxes
        {
            get
            {
                return m_bIsMigratingTenantToTenantArchiveMailboxes;
            }
            set
            {
                if  (value != m_bIsMigratingTenantToTenantArchiveMailboxes)
                {
                    SetProperty(ref m_bIsMigratingTenantToTenantArchiveMailboxes, value);
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with no arguments after each accepted change of any of the three selection
        /// properties.
        /// </summary>
        public event Action SoruceTypeChanged;

        #endregion

        #region Members

        /// <summary>
        /// The order of tests sets precedence: both, then archive-only, otherwise primary-only,
        /// which is also the result when nothing is selected. MigrationType is written before the
        /// connection check, so a refused leave still keeps the new value.
        /// </summary>
        public override bool OnPageLeaving()
        {
            if (m_bIsSelectedMigratePrimaryAndArchiveMailboxes)
            {
                Configuration.MigrationType = C2ExchangeMigration.Common.Settings.MigrationType.ArchiveMailboxes|
                                              C2ExchangeMigration.Common.Settings.MigrationType.PrimaryMailboxes;
            }
            else if (m_bIsSelectedMigrateArchiveMailboxes)
            {
                Configuration.MigrationType = C2ExchangeMigration.Common.Settings.MigrationType.ArchiveMailboxes;
            }
            else
            {
                Configuration.MigrationType = C2ExchangeMigration.Common.Settings.MigrationType.PrimaryMailboxes;
            }

            // Fails for archive migrations whose source connection is not EWS, keeping the user on
            // this page.
            if (!CheckConnectionMatchArchiveMailboxes(Configuration.MigrationType.HasFlag(C2ExchangeMigration.Common.Settings.MigrationType.ArchiveMailboxes), Configuration.SourceConnection))
            {
                return false;
            }

            return base.OnPageLeaving();
        }

        private void OnSourceMailboxesChanged()
        {
            SoruceTypeChanged?.Invoke();
        }

        /// <summary>
        /// Only assignments whose target is not MigrationTargetNone count. With true (switching to
        /// archive-only) the change passes silently when all of them have archive sources; with
        /// false (primary-only) it passes when none do. With no counted assignments both tests
        /// pass, since All is true and Any is false on an empty sequence. Otherwise a warning is
        /// shown, and only Yes allows the change.
        /// </summary>
        private bool    CanChangeSourceType(bool bDeletePrimaryAssignments)
        {
            IEnumerable<C2ExchangeMigration.Common.Settings.MigrationAssignment>    assignments =
                Configuration.MigrationAssignments.Where((a) => {   return !(a.MigrationTarget is C2ExchangeMigration.Common.Settings.MigrationTargetNone);   });

            if (bDeletePrimaryAssignments)
            {
                if (assignments.All((a) => {   return a.MigrationSource is C2ExchangeMigration.Common.Settings.MigrationSourceMailboxArchive;   }))
                {
                    return true;
                }
            }

            if (!bDeletePrimaryAssignments)
            {
                if (!assignments.Any((a) => {   return a.MigrationSource is C2ExchangeMigration.Common.Settings.MigrationSourceMailboxArchive;   }))
                {
                    return true;
                }
            }

            // Matched by ID in the service's job list; a null list or no match leaves job null,
            // which is treated as a new job.
            ExchangeMigration.Console.Data.MigrationJobFacade job = m_serviceMigrationJobs.MigrationJobs?.FirstOrDefault((j) => { return j.ID == Configuration.MigrationJobID; });

            string          strMessage;

            // A missing job, statistics, condition or status counts as NotStarted. A started job
            // gets the STARTED text, an existing unstarted job the EDIT text, and a new job the
            // plain one.
            if      ((job?.Statistics?.Condition?.Status ?? C2ExchangeMigration.Common.MigrationStatus.NotStarted) != C2ExchangeMigration.Common.MigrationStatus.NotStarted)
            {
                strMessage = Properties.Resources.IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE_STARTED;
            }
            else if (job != null)
            {
                strMessage = Properties.Resources.IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE_EDIT;
            }
            else
            {
                strMessage = Properties.Resources.IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE;
            }

            // The chosen text is filled with the mailbox kind whose assignments are at stake:
            // primary when switching to archive-only, archive when switching to primary-only.
            strMessage = bDeletePrimaryAssignments ? string.Format(strMessage, Properties.Resources.IDS_PRIMARY_MAILBOXES_EXPLICITE) :
                                                     string.Format(strMessage, Properties.Resources.IDS_ARCHIVE_MAILBOXES);

            // No and Cancel both reject the change.
            if (ServiceMessageBox.ShowWarning(strMessage, System.Windows.MessageBoxButton.YesNoCancel) == System.Windows.MessageBoxResult.Yes)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for an Exchange configuration migrating from Office 365 with archive-only or
        /// both selected; primary-only gives false.
        /// </summary>
        private bool CheckMigratingTenantToTenantArchiveMailboxes()
        {
            return (Configuration is MigrationJobConfigurationExchangeModel exch &&
                exch.MigrateFromOffice365 &&
                (m_bIsSelectedMigratePrimaryAndArchiveMailboxes ||
                m_bIsSelectedMigrateArchiveMailboxes));
        }

        #endregion
    }
}
