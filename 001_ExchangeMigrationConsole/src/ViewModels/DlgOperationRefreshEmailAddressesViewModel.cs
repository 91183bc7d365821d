using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Reporting;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Refreshes the primary SMTP addresses of the Exchange mailboxes of a job's assignments from
    /// the source and target servers, stores the assignments and keeps the outcome as a report.
    /// </summary>
    internal class DlgOperationRefreshEmailAddressesViewModel : DialogViewModel
    {
        private readonly MigrationJobFacade m_job;
        private readonly MigrationAssignments m_assignments;
        private readonly Connection m_sourceConnection;
        private readonly EwsConnection m_targetConnection;
        private readonly IServiceEmailAddressResolver m_resolver;
        private readonly IServiceMigrationJobs m_serviceMigrationJobs;
        private readonly IAlertsService m_serviceAlerts;
        /// <summary>
        /// One token serves both the source and the target resolve, so cancelling stops whichever
        /// one is running.
        /// </summary>
        private readonly CancellationTokenSource m_cts = new CancellationTokenSource();

        public DlgOperationRefreshEmailAddressesViewModel(MigrationJobFacade job, MigrationAssignments assignments, Connection sourceConnection, EwsConnection targetConnection,
            IMigrationExchangeService serviceExchange, IServiceEmailAddressResolver resolver, IServiceMigrationJobs serviceMigrationJobs, IAlertsService serviceAlerts, IDialogServiceEx serviceDialogs)
            : base(serviceDialogs, serviceDialogs?.MessageBoxService)
        {
            Ensure.ParamNotNull(job, nameof(job));
            Ensure.ParamNotNull(assignments, nameof(assignments));
            Ensure.ParamNotNull(sourceConnection, nameof(sourceConnection));
            Ensure.ParamNotNull(targetConnection, nameof(targetConnection));
            Ensure.ParamNotNull(resolver, nameof(resolver));
            Ensure.ParamNotNull(serviceMigrationJobs, nameof(serviceMigrationJobs));
            m_job = job;
            m_assignments = assignments;
            m_sourceConnection = sourceConnection;
            m_targetConnection = targetConnection;
            m_resolver = resolver;
            m_serviceMigrationJobs = serviceMigrationJobs;
            m_serviceAlerts = serviceAlerts;
        }

        private int m_nProcessed;
        private int m_nTotal;

        public int Processed { get => m_nProcessed; private set => SetProperty(ref m_nProcessed, value); }

        public int Total { get => m_nTotal; private set => SetProperty(ref m_nTotal, value); }

        public ReportRefreshAddressesModel Report { get; private set; }

        /// <summary>
        /// Resolves the source and then the target addresses, stores the changed assignments and
        /// closes the dialog with OK; an error escapes to the view.
        /// </summary>
        public async Task ExecuteOperation()
        {
            // The reported index is zero-based, so one is added to it. Source and target share
            // this progress object, so Total is reset for each resolve.
            var progress = new ProgressEx<Pair<int, int>>(x => { Processed = x.Left + 1; Total = x.Right; });
            var sources = m_assignments.Select(x => x.MigrationSource).OfType<MigrationSourceMailboxExchange>().ToList();
            // sourceIds stays index-aligned with sources. An unparsable SourceID becomes
            // Guid.Empty, is never asked for, and so is reported as not found.
            var sourceIds = sources.Select(x => Guid.TryParse(x.SourceID, out var id) ? id : Guid.Empty).ToList();
            // Distinct ids are sent, so a mailbox shared by several assignments is asked for only
            // once.
            var sourceFound = await ResolveAsync(m_sourceConnection, sourceIds.Where(x => x != Guid.Empty).Distinct().ToList(), progress);

            var sourceRefreshed = new Dictionary<string, string>();
            var sourceNotChanged = new List<string>();
            var sourceNotFound = new List<string>();
            for (int i = 0; i < sources.Count; i++)
            {
                // Addresses are compared ignoring case, so an address that differs only in case
                // counts as not changed.
                if (!sourceFound.TryGetValue(sourceIds[i], out var strAddress))
                    sourceNotFound.Add(sources[i].EmailAddress);
                else if (string.Equals(strAddress, sources[i].EmailAddress, StringComparison.OrdinalIgnoreCase))
                    sourceNotChanged.Add(strAddress);
                else
                {
                    // The report is keyed by the old address. If two sources share an old address,
                    // the last new address wins.
                    sourceRefreshed[sources[i].EmailAddress] = strAddress;
                    // The assignment's source is changed in place and stored with the assignments
                    // below.
                    sources[i].EmailAddress = strAddress;
                }
            }

            var targetRefreshed = new Dictionary<string, string>();
            var targetNotChanged = new List<string>();
            var targetManual = new List<string>();
            var targetNotCreated = new List<string>();
            var targetNotFound = new Dictionary<string, ReportRefreshAddressesModel.Descriptor>();
            var targets = new List<(MigrationTargetMailbox Mailbox, Guid MailboxID)>();
            foreach (var assignment in m_assignments)
            {
                // Manually matched targets keep their address; new mailboxes have none yet.
                if (assignment.MatchingDescription.Mode == MatchingMode.Manual && assignment.MigrationTarget is MigrationTargetMailbox manual)
                    targetManual.Add(manual.EmailAddress);
                else if (assignment.MigrationTarget is MigrationTargetMailboxNew created)
                    targetNotCreated.Add(assignment.MigrationSource.SourceName);
                else if (assignment.MigrationTarget is MigrationTargetMailboxExchange target)
                    targets.Add((target, target.MailboxID));
                // An archive is refreshed by the id of the mailbox it belongs to.
                else if (assignment.MigrationTarget is MigrationTargetMailboxArchive archive)
                    targets.Add((archive, archive.MailboxID));
            }
            // Mailbox ids that are Guid.Empty are not asked for, so those targets are reported as
            // not found.
            var targetFound = await ResolveAsync(m_targetConnection, targets.Select(x => x.MailboxID).Where(x => x != Guid.Empty).Distinct().ToList(), progress);
            foreach (var (target, mailboxID) in targets)
            {
                // An unresolved target keeps its address and is reported with the name of the
                // target connection.
                if (!targetFound.TryGetValue(mailboxID, out var strAddress))
                    targetNotFound[target.EmailAddress] = new ReportRefreshAddressesModel.Descriptor(Properties.Resources.IDS_REPORT_UPDATE_EMAILS_CELL_NOT_CHANGED_MISSING_MAILBOX, m_targetConnection.DisplayName);
                else if (string.Equals(strAddress, target.EmailAddress, StringComparison.OrdinalIgnoreCase))
                    targetNotChanged.Add(strAddress);
                else
                {
                    targetRefreshed[target.EmailAddress] = strAddress;
                    target.EmailAddress = strAddress;
                }
            }

            // The assignments are stored only when at least one address changed on either side.
            if (sourceRefreshed.Count > 0 || targetRefreshed.Count > 0)
                m_serviceMigrationJobs.UpdateMigrationAssignments(m_job.ID, m_assignments);

            Report = new ReportRefreshAddressesModel(m_job.JobName, m_sourceConnection.DisplayName, m_targetConnection.DisplayName,
                sourceRefreshed, sourceNotChanged, sourceNotFound, targetRefreshed, targetNotChanged, targetManual, targetNotCreated, targetNotFound);
            // Report is set before closing, so the view can read it afterwards.
            Close(true);
        }

        /// <summary>
        /// Office 365 is asked through Graph, Exchange through PowerShell, and any other source
        /// (MAPI) through the local directory.
        /// </summary>
        private Task<IDictionary<Guid, string>> ResolveAsync(Connection connection, ICollection<Guid> ids, IProgressEx<Pair<int, int>> progress)
        {
            if (connection is Office365Connection office365)
                return m_resolver.ResolveEmailAddressesAsync(office365, ids, progress, m_cts.Token);
            if (connection is ExchangeConnection exchange)
                return m_resolver.ResolveEmailAddressesAsync(exchange, ids, progress, m_cts.Token);
            // Here the connection itself is not used; only the ids are resolved.
            return m_resolver.ResolveEmailAddressesLocalAsync(ids, progress, m_cts.Token);
        }

        protected override void OnCommandCancel()
        {
            // The running resolve ends with OperationCanceledException, and the view closes with false.
            m_cts.Cancel();
        }
    }
}
