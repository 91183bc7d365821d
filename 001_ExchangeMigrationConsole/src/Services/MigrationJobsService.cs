/*
 * Keeps a local observable list of migration job facades in step with the management service. The
 * constructor downloads all jobs sorted by priority, and the register, reorder and remove calls
 * update the service first and then change the list under m_cs. The assignment, start/stop, rescan
 * and statistics calls pass straight through to the service. StoreMigrationJob combines job
 * registration with reloading or clearing the assignments and an optional refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Statistics;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Messages;

namespace ExchangeMigration.Console.Services
{
    internal class MigrationJobsService : IMigrationJobsService
    {
        /// <summary>
        /// The lock covers only reading or replacing the list reference; other list changes in this
        /// class take m_cs themselves.
        /// </summary>
        public ObservableList<MigrationJobFacade> MigrationJobs
        {
            get { lock (m_cs) { return (m_list); } }
            private set { lock (m_cs) { m_list = value; } }
        }

        /// <summary>
        /// The job is registered before its assignments are touched, and the refresh comes last,
        /// after the assignments are cleared or reloaded. Example: with two assignments and
        /// bRefreshAssignments false, the assignments are reloaded and no refresh runs; with none,
        /// the set is cleared and a refresh always follows.
        /// </summary>
        public void StoreMigrationJob(MigrationJob job, MigrationAssignments assignments, bool bRefreshAssignments)
        {
            RegisterMigrationJob(job);

            if (assignments.Count == 0) // assignments can be empty in some situations, avoid unnecessary update
            {
                bRefreshAssignments = true;
                m_serviceMigrationJobsManagement.ClearMigrationAssignments(job.UniqueID);
            }
            else
            {
                ReloadMigrationAssignments(job.UniqueID, assignments);
            }

            if (bRefreshAssignments) // request recalculation of assignments if things has changed
            {
                m_serviceMigrationJobsManagement.RefreshMigrationAssignments(job);
            }
        }

        /// <summary>
        /// The service call happens outside the lock; only the local list lookup and the change are
        /// guarded.
        /// </summary>
        public void RegisterMigrationJob(MigrationJob job)
        {
            m_serviceMigrationJobsManagement.RegisterMigrationJob(job, false);

            lock (m_cs)
            {
                var existing = MigrationJobs.FirstOrDefault(f => f.ID == job.UniqueID);

                if (existing == null) // only update list if nessecessary, otherwise WinFormsIntegration.PropertyGrid will reset expanded state
                {
                    MigrationJobs.Add(new MigrationJobFacade(job));
                }
                else
                {
                    existing.Update(new MigrationJobFacade(job));
                }
            }
        }

        /// <summary>
        /// Example: identifiers [C, A, B] set C's priority to 0, A's to 1 and B's to 2, after the
        /// service has stored the same order.
        /// </summary>
        public void UploadMigrationJobSequence(Guid[] identifiers)
        {
            m_serviceMigrationJobsManagement.UpdateMigrationJobSequence(identifiers);
            lock (m_cs)
            {
                for (int nIndex = 0; nIndex < identifiers.Length; nIndex++)
                {
                    MigrationJobs.FirstOrDefault(j => j.ID == identifiers[nIndex]).Priority = nIndex; // priority equals to position starting from 0
                }
            }
        }

        #region Private Implementation

        /// <summary>
        /// Guards m_list: the property accessors, registration, reordering and removal all lock on
        /// it.
        /// </summary>
        private object m_cs = new object();
        private ObservableList<MigrationJobFacade> m_list = new ObservableList<MigrationJobFacade>();

        /// <summary>
        /// The jobs are downloaded once, here, and sorted by Priority ascending, so lower values
        /// come first.
        /// </summary>
        public MigrationJobsService(IServiceMigrationJobsManagement migrationJobsManagement)
        {
            m_serviceMigrationJobsManagement = migrationJobsManagement;

            MigrationJobsCollection download = m_serviceMigrationJobsManagement.DownloadMigrationJobs();

            MigrationJobs = new ObservableList<MigrationJobFacade>(download.Select(job => new MigrationJobFacade(job)).OrderBy(x => x.Priority));
        }

        #endregion

        /// <summary>
        /// This method and the assignment, job-control and statistics methods that follow forward
        /// directly to the management service and leave the local job list as it is.
        /// </summary>
        public void RegisterMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            m_serviceMigrationJobsManagement.RegisterMigrationAssignments(jobID, assignments);
        }

        public void UnregisterMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            // Only the assignment IDs are sent for removal.
            m_serviceMigrationJobsManagement.UnregisterMigrationAssignments(jobID, assignments.Select(element => element.ID));
        }

        public void UpdateMigrationAssignment(Guid jobID, MigrationAssignment assignment)
        {
            m_serviceMigrationJobsManagement.UpdateMigrationAssignment(jobID, assignment);
        }

        public void UpdateMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            m_serviceMigrationJobsManagement.UpdateMigrationAssignments(jobID, assignments);
        }

        /// <summary>
        /// Makes the stored set match the given one. Example: with a, b and c stored and b, c and d
        /// given, a is unregistered, then b, c and d are updated.
        /// </summary>
        public void ReloadMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            if (!assignments.Any())
            {
                return; // we don't remove-all items, se keep old data
            }

            var allToRemove = new List<string>();
            foreach (var assignment in m_serviceMigrationJobsManagement.DownloadMigrationAssignments(jobID))
            {
                if (!assignments.Any(a => a.ID == assignment.ID))
                {
                    allToRemove.Add(assignment.ID);
                }
            }
            m_serviceMigrationJobsManagement.UnregisterMigrationAssignments(jobID, allToRemove); // remove non-existent ones before upload
            m_serviceMigrationJobsManagement.UpdateMigrationAssignments(jobID, assignments);
        }

        public MigrationAssignments DownloadMigrationAssignments(Guid jobID)
        {
            return (m_serviceMigrationJobsManagement.DownloadMigrationAssignments(jobID));
        }

        /// <summary>
        /// Maps onto the service's ResetMigrationCache with the same arguments.
        /// </summary>
        public void ResetMigrationState(Guid jobID, string strMailboxID, string strSourceMailbox, string strTargetMailbox)
        {
            m_serviceMigrationJobsManagement.ResetMigrationCache(jobID, strMailboxID, strSourceMailbox, strTargetMailbox);
        }

        /// <summary>
        /// Everything, including both messages, runs under the lock. When the last job goes, a null
        /// MessageJobSelected is sent before MessageJobDeleted.
        /// </summary>
        public void RemoveMigrationJob(Guid jobID)
        {
            lock (m_cs)
            {
                m_serviceMigrationJobsManagement.UnregisterMigrationJob(jobID);
                MigrationJobs.RemoveAll(job => job.ID == jobID);

                if (!MigrationJobs.Any())
                {
                    MessengerFactory.Default.Send(new MessageJobSelected(null));
                }

                MessengerFactory.Default.Send(new MessageJobDeleted(jobID));
            }
        }

        public void StartMigrationJob(Guid uniqueID)
        {
            m_serviceMigrationJobsManagement.StartMigrationJob(uniqueID);
        }

        public void StopMigrationJob(Guid uniqueID)
        {
            m_serviceMigrationJobsManagement.StopMigrationJob(uniqueID);
        }

        public JobMigrationStatistics DownloadJobStatistics(Guid jobID)
        {
            return (m_serviceMigrationJobsManagement.DownloadJobStatistics(jobID));
        }

        public void RescanMigration(Guid jobID)
        {
            m_serviceMigrationJobsManagement.RescanJob(jobID);
        }

        public MailboxMigrationStatistics DownloadMigrationMailboxStatistics(Guid jobID, string strAssignmentID)
        {
            return (m_serviceMigrationJobsManagement.DownloadMailboxStatistics(jobID, strAssignmentID));
        }

        #region Private data members

        private readonly IServiceMigrationJobsManagement m_serviceMigrationJobsManagement;

        #endregion
    }
}
