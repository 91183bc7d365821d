// Stand-in for the migration Windows service: one in-process store of jobs, assignments,
// statistics, alerts, reporting settings and connections that does what each call says with
// them. Everything handed in or out is copied, as it would be across the service boundary.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.Reporting;
using C2ExchangeMigration.Common.Statistics;

namespace C2ExchangeMigration.Engine.Services
{
    public class MigrationServiceStore : IServiceMigrationJobsManagement, IServiceSettingsStorage, IServiceConnectionsSettings
    {
        public static readonly MigrationServiceStore Instance = new MigrationServiceStore();

        private readonly object m_lock = new object();
        private readonly List<MigrationJob> m_jobs = new List<MigrationJob>();
        private readonly Dictionary<Guid, MigrationJobCondition> m_jobConditions = new Dictionary<Guid, MigrationJobCondition>();
        private readonly Dictionary<Guid, MigrationAssignments> m_assignments = new Dictionary<Guid, MigrationAssignments>();
        private readonly Dictionary<Guid, MigrationsJobStatistics> m_jobStatistics = new Dictionary<Guid, MigrationsJobStatistics>();
        private readonly Dictionary<Guid, MigrationAssignmentStatistics> m_mailboxStatistics = new Dictionary<Guid, MigrationAssignmentStatistics>();
        private readonly List<MigrationAlert> m_alerts = new List<MigrationAlert>();
        private readonly List<Connection> m_sourceConnections = new List<Connection>();
        private readonly List<Connection> m_targetConnections = new List<Connection>();
        private MigrationReportingSettings m_reportingSettings = new MigrationReportingSettings();

        /// <summary>
        /// Copies an object graph the way the service boundary would.
        /// </summary>
        internal static T Copy<T>(T value)
        {
            if (value == null)
            {
                return value;
            }

            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, value);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        #region Jobs

        public MigrationJobsCollection DownloadMigrationJobs()
        {
            lock (m_lock)
            {
                return new MigrationJobsCollection(m_jobs.Select(Copy));
            }
        }

        /// <summary>
        /// Null when no such job is stored (e.g. it was deleted meanwhile).
        /// </summary>
        public MigrationJob DownloadMigrationJob(Guid jobID)
        {
            lock (m_lock)
            {
                return Copy(m_jobs.FirstOrDefault(j => j.UniqueID == jobID));
            }
        }

        public MigrationJobCondition DownloadMigrationJobCondition(Guid jobID)
        {
            lock (m_lock)
            {
                FindJob(jobID);
                return Copy(m_jobConditions[jobID]);
            }
        }

        /// <summary>
        /// Adds a new job at the end of the order, or replaces the stored one with the same ID.
        /// </summary>
        public void RegisterMigrationJob(MigrationJob job, bool bStartMigration)
        {
            lock (m_lock)
            {
                int index = m_jobs.FindIndex(j => j.UniqueID == job.UniqueID);
                if (index < 0)
                {
                    m_jobs.Add(Copy(job));
                    m_jobConditions[job.UniqueID] = new MigrationJobCondition(MigrationStatus.NotStarted, false);
                    m_assignments[job.UniqueID] = new MigrationAssignments();
                }
                else
                {
                    m_jobs[index] = Copy(job);
                }
            }

            if (bStartMigration)
            {
                StartMigrationJob(job.UniqueID);
            }
        }

        public void UnregisterMigrationJob(Guid jobID)
        {
            lock (m_lock)
            {
                m_jobs.Remove(FindJob(jobID));
                foreach (var assignment in m_assignments[jobID])
                {
                    m_mailboxStatistics.Remove(assignment.AssignmentID);
                }
                m_assignments.Remove(jobID);
                m_jobConditions.Remove(jobID);
                m_jobStatistics.Remove(jobID);
                m_alerts.RemoveAll(a => a.JobId == jobID);
            }
        }

        /// <summary>
        /// Puts the jobs in the given order; jobs not named keep their place after them.
        /// </summary>
        public void UpdateMigrationJobSequence(Guid[] jobIDs)
        {
            lock (m_lock)
            {
                var ordered = jobIDs.Select(FindJob).ToList();
                ordered.AddRange(m_jobs.Except(ordered));
                m_jobs.Clear();
                m_jobs.AddRange(ordered);
                for (int i = 0; i < m_jobs.Count; i++)
                {
                    m_jobs[i].Priority = i;
                }
            }
        }

        /// <summary>
        /// The job runs its enabled mailboxes that are neither migrated nor left out.
        /// </summary>
        public void StartMigrationJob(Guid jobID)
        {
            SetJobState(jobID, MigrationStatus.Migrating, mailbox => mailbox != MigrationStatus.Completed && mailbox != MigrationStatus.DontMigrate);
        }

        public void StopMigrationJob(Guid jobID)
        {
            SetJobState(jobID, MigrationStatus.Stopped, mailbox => mailbox == MigrationStatus.InProgress);
        }

        /// <summary>
        /// A rescan lists the job's mailboxes again and migrates what is new: the job runs again,
        /// its migrated mailboxes too, for their new items.
        /// </summary>
        public void RescanJob(Guid jobID)
        {
            ListSourceMailboxes(jobID);
            SetJobState(jobID, MigrationStatus.Migrating, mailbox => mailbox != MigrationStatus.DontMigrate);
        }

        /// <summary>
        /// Sets the job's condition, and that of its enabled mailboxes whose status the rule picks:
        /// they migrate (InProgress) while the job runs and stop with it. Nothing is copied here,
        /// so their item counts stay as they are.
        /// </summary>
        private void SetJobState(Guid jobID, MigrationStatus status, Func<MigrationStatus, bool> mailboxes)
        {
            lock (m_lock)
            {
                FindJob(jobID);
                var condition = new MigrationJobCondition(status, false);
                condition.StartTime = status == MigrationStatus.Stopped ? m_jobConditions[jobID].StartTime : DateTime.Now;
                condition.FinishTime = status == MigrationStatus.Stopped ? DateTime.Now : (DateTime?)null;
                m_jobConditions[jobID] = condition;
                DownloadJobStatisticsLocked(jobID).Condition = condition;
                foreach (var assignment in m_assignments[jobID].Where(a => a.Enabled))
                {
                    var mailbox = DownloadMailboxStatisticsLocked(assignment.AssignmentID).Condition;
                    if (mailboxes(mailbox.Status))
                    {
                        mailbox.Status = status == MigrationStatus.Stopped ? MigrationStatus.Stopped : MigrationStatus.InProgress;
                        mailbox.StartTime = status == MigrationStatus.Stopped ? mailbox.StartTime : condition.StartTime;
                        mailbox.FinishTime = condition.FinishTime;
                    }
                }
            }
        }

        private MigrationJob FindJob(Guid jobID)
        {
            var job = m_jobs.FirstOrDefault(j => j.UniqueID == jobID);
            if (job == null)
            {
                throw new InvalidOperationException(string.Format("The migration job {0} does not exist.", jobID));
            }

            return job;
        }

        #endregion

        #region Assignments

        /// <summary>
        /// A job the service does not hold has no assignments (the console asks so for its empty job summary).
        /// </summary>
        public MigrationAssignments DownloadMigrationAssignments(Guid jobID)
        {
            lock (m_lock)
            {
                return m_assignments.TryGetValue(jobID, out var assignments) ? Copy(assignments) : new MigrationAssignments();
            }
        }

        public MigrationAssignments DownloadMigrationAssignments(Guid jobID, IEnumerable<Guid> assignmentIDs)
        {
            lock (m_lock)
            {
                FindJob(jobID);
                var ids = new HashSet<Guid>(assignmentIDs);
                return Copy(new MigrationAssignments(m_assignments[jobID].Where(a => ids.Contains(a.AssignmentID))));
            }
        }

        /// <summary>
        /// Adds the assignments; one with an ID already stored replaces it.
        /// </summary>
        public void RegisterMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            UpdateMigrationAssignments(jobID, assignments);
        }

        public void UpdateMigrationAssignment(Guid jobID, MigrationAssignment assignment)
        {
            UpdateMigrationAssignments(jobID, new MigrationAssignments(new[] { assignment }));
        }

        public void UpdateMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            lock (m_lock)
            {
                FindJob(jobID);
                var stored = m_assignments[jobID];
                foreach (var assignment in Copy(assignments))
                {
                    int index = stored.FindIndex(a => a.AssignmentID == assignment.AssignmentID);
                    if (index < 0)
                    {
                        stored.Add(assignment);
                    }
                    else
                    {
                        stored[index] = assignment;
                    }
                }
            }
        }

        public void UpdateMigrationAssignmentCondition(Guid jobID, Guid assignmentID, MigrationCondition condition)
        {
            lock (m_lock)
            {
                FindJob(jobID);
                DownloadMailboxStatisticsLocked(assignmentID).Condition = Copy(condition);
            }
        }

        public void UnregisterMigrationAssignment(Guid jobID, Guid assignmentID)
        {
            UnregisterMigrationAssignments(jobID, new[] { assignmentID });
        }

        public void UnregisterMigrationAssignments(Guid jobID, IEnumerable<Guid> assignmentIDs)
        {
            lock (m_lock)
            {
                FindJob(jobID);
                var ids = new HashSet<Guid>(assignmentIDs);
                m_assignments[jobID].RemoveAll(a => ids.Contains(a.AssignmentID));
                foreach (var id in ids)
                {
                    m_mailboxStatistics.Remove(id);
                }
            }
        }

        public void ClearMigrationAssignments(Guid jobID)
        {
            lock (m_lock)
            {
                UnregisterMigrationAssignments(jobID, m_assignments[jobID].Select(a => a.AssignmentID).ToList());
            }
        }

        public void RefreshMigrationAssignments(MigrationJob job)
        {
            ListSourceMailboxes(job.UniqueID);
        }

        /// <summary>
        /// Lists the job's source mailboxes by its filter through the discovery over the mail servers,
        /// at once: new ones are added unmatched, those no longer listed are dropped unless they have
        /// started, the rest stay. A CSV or IMAP job's list is its own, and a job whose source
        /// connection is not stored has none to list.
        /// </summary>
        private void ListSourceMailboxes(Guid jobID)
        {
            MigrationJobExchange job;
            Connection connection;
            lock (m_lock)
            {
                job = Copy(FindJob(jobID) as MigrationJobExchange);
                connection = m_sourceConnections.FirstOrDefault(c => c.ID == job?.SourceConnectionID);
            }
            if (job == null || job.MigrateFromCsv || connection == null)
            {
                return;
            }

            var found = new List<MigrationSource>();
            new ServiceSourceMailboxDiscoveryCaller().Service.QueryMailboxesAsync(job.MigrationType, connection, job.MailboxesSearchSettings, found.Add, false, CancellationToken.None).GetAwaiter().GetResult();
            Func<MigrationSource, string> key = SourceMailboxDiscovery.Key;
            var listed = new HashSet<string>(found.Select(key));
            lock (m_lock)
            {
                var stored = m_assignments[jobID];
                UnregisterMigrationAssignments(jobID, stored.Where(a => !listed.Contains(key(a.MigrationSource))
                    && DownloadMailboxStatisticsLocked(a.AssignmentID).Condition.Status == MigrationStatus.NotStarted).Select(a => a.AssignmentID).ToList());
                var kept = new HashSet<string>(stored.Select(a => key(a.MigrationSource)));
                stored.AddRange(found.Where(source => !kept.Contains(key(source))).Select(source => new MigrationAssignment(Guid.NewGuid(), source)));
            }
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Null when no such job is stored (the console's status updater skips it).
        /// </summary>
        public MigrationsJobStatistics DownloadJobStatistics(Guid jobID)
        {
            lock (m_lock)
            {
                return m_jobConditions.ContainsKey(jobID) ? Copy(DownloadJobStatisticsLocked(jobID)) : null;
            }
        }

        private MigrationsJobStatistics DownloadJobStatisticsLocked(Guid jobID)
        {
            MigrationsJobStatistics statistics;
            if (!m_jobStatistics.TryGetValue(jobID, out statistics))
            {
                statistics = new MigrationsJobStatistics(jobID, m_jobConditions[jobID].IsEnumerating) { Condition = m_jobConditions[jobID] };
                m_jobStatistics[jobID] = statistics;
            }

            return statistics;
        }

        /// <summary>
        /// A mailbox of a job not stored yet (a new job's wizard asks so) has not started.
        /// </summary>
        public MigrationAssignmentStatistics DownloadMailboxStatistics(Guid jobID, Guid assignmentID)
        {
            lock (m_lock)
            {
                return m_jobConditions.ContainsKey(jobID) ? Copy(DownloadMailboxStatisticsLocked(assignmentID)) : new MigrationAssignmentStatistics(assignmentID);
            }
        }

        private MigrationAssignmentStatistics DownloadMailboxStatisticsLocked(Guid assignmentID)
        {
            MigrationAssignmentStatistics statistics;
            if (!m_mailboxStatistics.TryGetValue(assignmentID, out statistics))
            {
                statistics = new MigrationAssignmentStatistics(assignmentID);
                m_mailboxStatistics[assignmentID] = statistics;
            }

            return statistics;
        }

        public void RemoveMigrationAssignmentStatistics(Guid jobID, Guid assignmentID)
        {
            lock (m_lock)
            {
                FindJob(jobID);
                m_mailboxStatistics.Remove(assignmentID);
            }
        }

        /// <summary>
        /// Forgets what was migrated into the target folder, so the mailbox migrates anew.
        /// </summary>
        public void ResetMigrationCache(Guid jobID, Guid assignmentID, string strSourceID, string strTargetFolderID)
        {
            lock (m_lock)
            {
                FindJob(jobID);
                m_mailboxStatistics[assignmentID] = new MigrationAssignmentStatistics(assignmentID)
                {
                    Condition = new MigrationCondition(MigrationStatus.NotStarted)
                };
            }
        }

        #endregion

        #region Alerts

        /// <summary>
        /// Hands out the queued alerts, global ones and those of each job, and empties the queue.
        /// </summary>
        public MigrationAlertsArchive DequeueAlerts()
        {
            lock (m_lock)
            {
                var archive = new MigrationAlertsArchive();
                foreach (var alert in m_alerts)
                {
                    if (alert.JobId == Guid.Empty)
                    {
                        archive.GlobalAlerts.Add(Copy(alert));
                    }
                    else
                    {
                        if (!archive.JobAlerts.ContainsKey(alert.JobId))
                        {
                            archive.JobAlerts[alert.JobId] = new AlertsList();
                        }
                        archive.JobAlerts[alert.JobId].Add(Copy(alert));
                    }
                }
                m_alerts.Clear();
                return archive;
            }
        }

        public void ReportAlert(MigrationAlert alert)
        {
            lock (m_lock)
            {
                m_alerts.Add(Copy(alert));
            }
        }

        public void RemoveAlerts(Guid[] alertIDs)
        {
            lock (m_lock)
            {
                m_alerts.RemoveAll(a => alertIDs.Contains(a.AlertID));
            }
        }

        #endregion

        #region Settings and connections

        public MigrationReportingSettings DownloadReportingSettings()
        {
            lock (m_lock)
            {
                return Copy(m_reportingSettings);
            }
        }

        public void UploadReportingSettings(MigrationReportingSettings settings)
        {
            lock (m_lock)
            {
                m_reportingSettings = Copy(settings);
            }
        }

        public Connection[] QuerySourceConnections()
        {
            lock (m_lock)
            {
                return m_sourceConnections.Select(Copy).ToArray();
            }
        }

        public Connection[] QueryTargetConnections()
        {
            lock (m_lock)
            {
                return m_targetConnections.Select(Copy).ToArray();
            }
        }

        public void RegisterSourceConnection(Connection connection)
        {
            Register(m_sourceConnections, connection);
        }

        public void RegisterTargetConnection(Connection connection)
        {
            Register(m_targetConnections, connection);
        }

        public void ReloadSourceConnections(Connection[] connections)
        {
            Reload(m_sourceConnections, connections);
        }

        public void ReloadTargetConnections(Connection[] connections)
        {
            Reload(m_targetConnections, connections);
        }

        private void Register(List<Connection> stored, Connection connection)
        {
            lock (m_lock)
            {
                stored.RemoveAll(c => c.ID == connection.ID);
                stored.Add(Copy(connection));
            }
        }

        private void Reload(List<Connection> stored, Connection[] connections)
        {
            lock (m_lock)
            {
                stored.Clear();
                stored.AddRange(connections.Select(Copy));
            }
        }

        #endregion
    }
}
