using System;
using System.Windows;
using C2ExchangeMigration.Common.Alerts;

namespace ExchangeMigration.Console.Data.Alerts
{	
	/// <summary>
	/// Facade for GUI, providing alerts. Functionality based on MigrationAlert class.
	/// </summary>
	internal abstract class AlertFacadeAbstract
	{
		/// <summary>
		/// Occurrence time of the alert.
		/// </summary>
		/// <value></value>
		public abstract DateTime OccurrenceTime { get; }

		/// <summary>
		/// Alert type
		/// </summary>
		/// <value></value>
		public abstract AlertType AlertType { get; }
		
		/// <summary>
		/// true if it is good news - we will change the foreground color later.
		/// </summary>
		/// <value></value>
		public abstract bool IsGoodNews { get; }
		
		/// <summary>
		/// Gets the alert title.
		/// </summary>
		/// <value></value>
		public abstract string AlertTitle { get; }
		
		/// <summary>
		/// Gets the alert description.
		/// </summary>
		/// <value></value>
		public abstract string AlertDescription { get; }
		
		/// <summary>
		/// Gets the job id - for mailbox alerts.
		/// </summary>
		/// <value></value>
		public abstract Guid JobId { get; }
		
		/// <summary>
		/// Gets the jobs name.
		/// </summary>
		/// <value></value>
		public abstract string JobName { get; }

		/// <summary>
		/// true if global alert - like steaming pst or account profile empty
		/// </summary>
		/// <value></value>
		public abstract bool IsGlobal { get; }
		
		/// <summary>
		/// Gets the alert id.
		/// </summary>
		/// <value></value>
		public abstract Guid AlertId { get; }
		
		/// <summary>
		/// Provides visibilty of the error or warning/information icon
		/// </summary>
		/// <value>Visibilty</value>
		public abstract Visibility IconVisibility { get; }

		/// <summary>
		/// Gets the AssignmentID. May be Guid.Empty.
		/// </summary>
		/// <value></value>
		public abstract Guid AssignmentID{ get;  }

		/// <summary>
		/// Additional info - source name, which generated alert - mailbox, private folder
		/// </summary>
		public abstract String MigrationSourceName
		{
			// Empty when the alert did not come from a mailbox or folder; implementations here
			// return string.Empty, not null.
			get;
		}

		/// <summary>
		/// Indicater that alert can be removed
		/// </summary>
		/// <value><c>true</c> if [can remove]; otherwise, <c>false</c>.</value>
		public abstract bool CanRemove { get;  }
	}
}
