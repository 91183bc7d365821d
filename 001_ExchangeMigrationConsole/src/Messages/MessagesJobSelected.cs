/*
 * Job-related messages. The deletion message names a job by Guid, the selection message carries
 * the job facade itself, the report message is an empty marker, and the tab message carries a
 * nullable job id.
 */
using System;
using ExchangeMigration.Console.Data;

namespace ExchangeMigration.Console.Messages
{
	internal class MessageJobDeleted
	{
		public Guid JobId { get; private set; }

		public MessageJobDeleted(Guid jobId)
		{
			JobId = jobId;
		}
	}


	internal class MessageJobSelected
	{
		public MigrationJobFacade MigrationJob { get; private set; }

		public MessageJobSelected(MigrationJobFacade jobFacade)
		{
			MigrationJob = jobFacade;
		}
	}


	internal class MessageReportForMigrationAssignmentSelected
	{
		public MessageReportForMigrationAssignmentSelected()
		{
		}
	}

	internal class MessageTabSelectedJobs
	{
		/// <summary>
		/// This id is nullable, so a receiver must handle a message that names no job.
		/// </summary>
		public Guid? JobId { get; private set; }

		public MessageTabSelectedJobs(Guid? jobId)
		{
			JobId = jobId;
		}
	}
}
