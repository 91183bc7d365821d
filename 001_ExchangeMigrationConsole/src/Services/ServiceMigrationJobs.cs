/*
 * Keeps an in-memory, priority-ordered list of migration job facades in step with the migration
 * management service. It also forwards assignment, statistics and control calls to that service.
 * The constructor downloads all jobs once. After that, RegisterMigrationJob,
 * UploadMigrationJobSequence and RemoveMigrationJob change the service and the local list together
 * under one lock. StoreMigrationJob combines job registration with replacing the job's assignments
 * on the service. ResetMigrationState works out a source ID and a target folder ID, contacting EWS
 * for mailbox targets, before asking the service to reset its cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C2Wpf.Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Statistics;
using System.Windows;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Messages;
using C2Wpf.Common.Mvvm;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Threading;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.Services
{
    internal class ServiceMigrationJobs : IServiceMigrationJobs
    {
        IServiceMigrationJobsManagement m_serviceMigrationJobsManagement;
        IMigrationExchangeService m_exchangeService;

        /// <summary>
        /// Guards the changes this class makes to the facade list and the swap of the list
        /// reference.
        /// </summary>
        object m_cs = new object();        
        ObservableList<MigrationJobFacade> m_list = new ObservableList<MigrationJobFacade>();        
        
        public void StoreMigrationJob(MigrationJob job, MigrationAssignments assignments, bool bRefreshAssignments)
        {
            RegisterMigrationJob(job);

            // An empty set clears all assignments on the service and forces a refresh, whatever
            // the caller passed.
            if (assignments.Count == 0)
            {
                bRefreshAssignments = true;
                m_serviceMigrationJobsManagement.ClearMigrationAssignments(job.UniqueID);
            }
            else
            {
                // Otherwise the stored set is made to match the given one, and a refresh happens
                // only if requested.
                ReloadMigrationAssignments(job.UniqueID, assignments);
            }

            if (bRefreshAssignments)
            {
                m_serviceMigrationJobsManagement.RefreshMigrationAssignments(job);
            }
        }

        public void RegisterMigrationJob(MigrationJob job)
        {
            lock (m_cs)
            {
                var facade = MigrationJobs.FirstOrDefault(f => f.ID == job.UniqueID);
                if (facade is null)
                {
                    // A new job goes after the current highest priority: with priorities 0, 1 and
                    // 4 it gets 5, and with no jobs it gets 0 (-1 + 1).
                    job.Priority = (MigrationJobs.OrderBy(j => j.Priority).LastOrDefault()?.Priority ?? -1) + 1;
                    m_serviceMigrationJobsManagement.RegisterMigrationJob(job, false);
                    facade = new MigrationJobFacade(job);
                    MigrationJobs.Add(facade);
                }
                else
                {
                    m_serviceMigrationJobsManagement.RegisterMigrationJob(job, false);
                    // Existing facades are updated in place rather than replaced, so the list
                    // keeps the same object.
                    facade.Update(new MigrationJobFacade(job));
                }                
            }            
        }

        public void UploadMigrationJobSequence(Guid[] identifiers)
        {
            // The service is updated before the local priorities.
            m_serviceMigrationJobsManagement.UpdateMigrationJobSequence(identifiers);

            lock (m_cs)
            {
                for (int i = 0; i < identifiers.Length; i++)
                {
                    var facade = MigrationJobs.FirstOrDefault(j => j.ID == identifiers[i]);
                    // Priority becomes the position in the array, so the third ID gets 2.
                    facade.Priority = i;
                }
            }
        }

        public ObservableList<MigrationJobFacade> MigrationJobs
        {
            get
            {
                // The lock covers only reading the reference; the returned list is used without
                // it.
                lock (m_cs)
                    return m_list;
            }
            private set
            {
                lock (m_cs)
                    m_list = value;
            }
        }        

        public ServiceMigrationJobs(IServiceMigrationJobsManagement migrationJobsManagement, IMigrationExchangeService exchangeService)
        {          
            m_serviceMigrationJobsManagement = migrationJobsManagement;
            m_exchangeService = exchangeService;
            
            var jobs = m_serviceMigrationJobsManagement.DownloadMigrationJobs();
            // The facade list starts sorted ascending by priority.
            MigrationJobs = new ObservableList<MigrationJobFacade>(jobs.Select(job => new MigrationJobFacade(job)).OrderBy(x => x.Priority));
        }

        /// <summary>
        /// These calls pass straight to the management service without touching the local list.
        /// </summary>
        public void RegisterMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            m_serviceMigrationJobsManagement.RegisterMigrationAssignments(jobID, assignments);
        }

        public void UnregisterMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            m_serviceMigrationJobsManagement.UnregisterMigrationAssignments(jobID, assignments.Select(element => element.AssignmentID));
        }

        public void UnregisterMigrationAssignments(Guid jobID, IEnumerable<Guid> assignments)
        {
            m_serviceMigrationJobsManagement.UnregisterMigrationAssignments(jobID, assignments);
        }

        public void UpdateMigrationAssignment(Guid jobID, MigrationAssignment assignment)
        {
            m_serviceMigrationJobsManagement.UpdateMigrationAssignment(jobID, assignment);
        }

        public void UpdateMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            m_serviceMigrationJobsManagement.UpdateMigrationAssignments(jobID, assignments);
        }

        public void ReloadMigrationAssignments(Guid jobID, MigrationAssignments assignments)
        {
            // An empty set returns without touching the service, unlike StoreMigrationJob, which
            // clears the assignments in that case.
            if (!assignments.Any())
                return;

            List<Guid> delete = new List<Guid>();
            foreach (var assignment in m_serviceMigrationJobsManagement.DownloadMigrationAssignments(jobID))
            {
                // Stored assignments whose ID is not in the new set are collected and removed
                // before the update. For example, stored A, B, C against new B, C, D removes A,
                // and the update then writes B, C and D.
                if (!assignments.Any(a => a.AssignmentID == assignment.AssignmentID))
                    delete.Add(assignment.AssignmentID);
            }
            m_serviceMigrationJobsManagement.UnregisterMigrationAssignments(jobID, delete);

            m_serviceMigrationJobsManagement.UpdateMigrationAssignments(jobID, assignments);
        }

        public MigrationAssignments DownloadMigrationAssignments(Guid jobID)
        {
            return m_serviceMigrationJobsManagement.DownloadMigrationAssignments(jobID);
        }

        public MigrationAssignments DownloadMigrationAssignments(Guid jobID, IEnumerable<Guid> assignments)
        {
            return m_serviceMigrationJobsManagement.DownloadMigrationAssignments(jobID, assignments);
        }

        public void ResetMigrationState(System.Guid jobID, MigrationAssignment assignment, EwsConnection connection)
        {
            // Assignments with no target have nothing to reset.
            if (assignment.MigrationTarget is MigrationTargetNone) { return; }

            // Archive sources get @Archive appended to the source ID passed to the cache reset.
            string sourceID = assignment.MigrationSource is MigrationSourceMailboxArchive
                ? assignment.MigrationSource.SourceID + "@Archive"
                : assignment.MigrationSource.SourceID;

            // Stays empty for targets that are neither public folders nor mailbox targets.
            var folderID = string.Empty;
            if (assignment.MigrationTarget is MigrationTargetPublicFolders)
            {
                // Public folder targets use this fixed ID instead of a lookup.
                folderID = "Public.Folders.Id";
            }
            else
            {
                var targetMailbox = assignment.MigrationTarget as MigrationTargetMailbox;
                if (targetMailbox is object)
                {                    
                    // The EWS connection and folder lookups are awaited synchronously, so this
                    // call blocks until Exchange answers.
                    var ewsService = m_exchangeService.ConnectEwsAsync(connection, CancellationToken.None).GetAwaiter().GetResult();
                    
                    // Archive mailbox and SMTP archive targets resolve the archive's main folder;
                    // other mailbox targets resolve the primary mailbox's main folder.
                    if (assignment.MigrationTarget is MigrationTargetMailboxArchive || assignment.MigrationTarget is MigrationTargetSmtpArchive)
                        folderID = ewsService.GetDataServiceArchiveMailbox(targetMailbox.EmailAddress).GetMainFolderIdAsync(CancellationToken.None).GetAwaiter().GetResult();
                    else
                        folderID = ewsService.GetDataServiceMailbox(targetMailbox.EmailAddress).GetMainFolderIdAsync(CancellationToken.None).GetAwaiter().GetResult();
                }
            }

            m_serviceMigrationJobsManagement.ResetMigrationCache(jobID, assignment.AssignmentID, sourceID, folderID);
        }

        public void RemoveMigrationJob(Guid jobID)
        {
            lock (m_cs)
            {
                // The job is unregistered on the service first, inside the lock, so the local list
                // changes only after that call returns.
                m_serviceMigrationJobsManagement.UnregisterMigrationJob(jobID);
                MigrationJobs.RemoveAll(job => job.ID == jobID);

                // When the last job is removed, a null selection is sent before the deletion
                // message.
                if (!MigrationJobs.Any())
                    MessengerFactory.Default.Send(new MessageJobSelected(null));

                MessengerFactory.Default.Send(new MessageJobDeleted(jobID));
            }
        }

        public MigrationJob DownloadMigrationJob(Guid id)
        {
            return m_serviceMigrationJobsManagement.DownloadMigrationJob(id);
        }

        public void StartMigrationJob(Guid uniqueID)
        {
            m_serviceMigrationJobsManagement.StartMigrationJob(uniqueID);
        }

        public void StopMigrationJob(Guid uniqueID)
        {
            m_serviceMigrationJobsManagement.StopMigrationJob(uniqueID);
        }

        public MigrationsJobStatistics DownloadJobStatistics(Guid jobID)
        {
            return m_serviceMigrationJobsManagement.DownloadJobStatistics(jobID);
        }

        public void RescanMigration(Guid jobID)
        {
            m_serviceMigrationJobsManagement.RescanJob(jobID);
        }

        public MigrationAssignmentStatistics DownloadMigrationMailboxStatistics(Guid jobID, Guid assignmentID)
        {
            return m_serviceMigrationJobsManagement.DownloadMailboxStatistics(jobID, assignmentID);
        }

        public void RemoveMigrationAssignmentStatistics(Guid jobID, Guid assignmentID)
        {
            m_serviceMigrationJobsManagement.RemoveMigrationAssignmentStatistics(jobID, assignmentID);
        }

        public void UpdateMigrationAssignmentCondition(Guid jobID, Guid assignmentID, MigrationCondition condition)
        {
            // A null condition throws here before reaching the service.
            C2Common.Ensure.ParamNotNull(condition, nameof(condition));
            m_serviceMigrationJobsManagement.UpdateMigrationAssignmentCondition(jobID, assignmentID, condition);
        }
    }
}
