using C2Common;
using C2ExchangeMigration.Common.Alerts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ExchangeMigration.Console.Data.Alerts
{
	/// <summary>
	/// Cumulative alert, element aggregating a number of alerts of the same type
	/// </summary>
	internal class AlertCumulativeFacade : AlertFacadeAbstract
	{
		#region Fields
		/// <summary>
		/// Description of the alert listing affected mailboxes. Plural.
		/// </summary>
		private string m_alertDescriptionPlural;

		/// <summary>
		/// Title of the alert listing affected mailboxes. Plural.
		/// </summary>
		private string m_alertTitle;

		/// <summary>
		/// Description of the alert listing affected mailboxes. Singular.
		/// </summary>
		private string m_alertDescriptionSingular;

		/// <summary>
		/// Alert's unique id
		/// </summary>
		private Guid m_alertId;

		/// <summary>
		/// Alert type.
		/// </summary>
		private AlertType m_alertType; 
		#endregion

		#region Properties
		/// <summary>
		/// List of aggregated alerts
		/// </summary>
		public List<AlertFacadeAbstract> AggregatedAlerts
		{ get; private set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Only alerts of the given type are kept, newest first, so the first item is always the
		/// most recent. An empty plural text means the singular is always used.
		/// </summary>
		public AlertCumulativeFacade(AlertType type, IEnumerable<AlertFacadeAbstract> aggregatedAlerts, string strTitle, string strDescription, string strDescriptionPlural = "")
		{
			m_alertType = type;
			m_alertTitle = strTitle;
			m_alertDescriptionSingular = strDescription;
			m_alertDescriptionPlural = strDescriptionPlural;

			// A new id each time, so two cumulative alerts built from the same alerts still differ
			// by id.
			m_alertId = Guid.NewGuid();

			// ToList takes a snapshot; later changes to the source sequence are not seen.
			AggregatedAlerts = aggregatedAlerts.Where(a => a.AlertType == type).OrderByDescending(a => a.OccurrenceTime).ToList();
		}

		/// <summary>
		/// For subclasses that build their own title and description; the text fields stay null
		/// here.
		/// </summary>
		protected AlertCumulativeFacade(AlertType type, IEnumerable<AlertFacadeAbstract> aggregatedAlerts)
		{
			m_alertId = Guid.NewGuid();
			m_alertType = type;
			AggregatedAlerts = aggregatedAlerts.Where(a => a.AlertType == type).OrderByDescending(a => a.OccurrenceTime).ToList();
		} 
		#endregion
    
		#region Implementation of AlertFacadeAbstract
    
		/// <summary>
		/// Alert type.
		/// </summary>
		/// <value></value>
		public override AlertType AlertType
		{
			get { return m_alertType; }
		}

		/// <summary>
		/// Occurrence time of the first alert.
		/// </summary>
		/// <value></value>
		public override DateTime OccurrenceTime
		{
			get
			{
				AlertFacadeAbstract mailboxAlertFacade = AggregatedAlerts.FirstOrDefault();
				if (mailboxAlertFacade == null)
				{
					// With no alerts the time is the moment of reading and changes on each call.
					return DateTime.Now;
				}
				return mailboxAlertFacade.OccurrenceTime;
			}
		}

		/// <summary>
		/// Visibility of the icon indicating error or information
		/// </summary>
		/// <value>bool for good news</value>
		public override System.Windows.Visibility IconVisibility
		{
			get { return IsGoodNews ? Visibility.Collapsed : Visibility.Visible; }
		}

		/// <summary>
		/// Gets the alert title.
		/// </summary>
		/// <value>The alert title.</value>
		public override string AlertTitle
		{
			get
			{
				if (AggregatedAlerts.Any())
				{
					// Example: a title "Sync failed" over four alerts becomes "Sync failed (4)".
					return String.Format("{0} ({1})", m_alertTitle,
										 AggregatedAlerts.Count());
				}
				return m_alertTitle;
			}
		}

		/// <summary>
		/// Gets the alert description.
		/// </summary>
		/// <value>The alert description.</value>
		public override string AlertDescription
		{
			get
			{
				// A single alert, or no plural text, shows the singular description.
				if (String.IsNullOrWhiteSpace(m_alertDescriptionPlural) || AggregatedAlerts.Count <= 1)
				{
					return m_alertDescriptionSingular;
				}
				// The plural text gets the count as its first format argument. Example: "{0}
				// mailboxes failed" with three alerts becomes "3 mailboxes failed".
				return String.Format(m_alertDescriptionPlural, AggregatedAlerts.Count);
			}
		}

		/// <summary>
		/// Gets the job id.
		/// </summary>
		/// <value>Job id of an element aggregated.</value>
		public override Guid JobId
		{
			get
			{
				// Job and similar values come from the newest alert only, even if others belong to
				// other jobs.
				AlertFacadeAbstract mailboxAlertFacade = AggregatedAlerts.FirstOrDefault();
				if (mailboxAlertFacade != null)
				{
					return mailboxAlertFacade.JobId;
				}
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Gets the jobs name.
		/// </summary>
		/// <value></value>
		public override string JobName
		{
			get
			{
				AlertFacadeAbstract mailboxAlertFacade = AggregatedAlerts.FirstOrDefault();
				if (mailboxAlertFacade != null)
				{
					return mailboxAlertFacade.JobName;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Is global alert?
		/// </summary>
		/// <value>true when the aggregated alerts belong to no job</value>
		public override bool IsGlobal
		{
			// With no aggregated alerts JobId is Guid.Empty, so an empty cumulative alert counts
			// as global.
			get { return JobId == Guid.Empty; }
		}

		/// <summary>
		/// true if it is good news - we will change the foreground color later.
		/// </summary>
		/// <value>bool</value>
		public override bool IsGoodNews
		{
			get
			{
				AlertFacadeAbstract mailboxAlertFacade = AggregatedAlerts.FirstOrDefault();
				// False when empty, so an empty cumulative alert shows the warning icon.
				return mailboxAlertFacade != null && mailboxAlertFacade.IsGoodNews;
			}
		}

		/// <summary>
		/// Alert ID.
		/// </summary>
		/// <value></value>
		public override Guid AlertId
		{
			get { return m_alertId; }
		}

		/// <summary>
		/// Gets the assignment ID.
		/// </summary>
		/// <value>The assignment ID.</value>
		public override Guid AssignmentID
		{
			get
			{
				AlertFacadeAbstract mailboxAlertFacade = AggregatedAlerts.FirstOrDefault();
				return mailboxAlertFacade != null ? mailboxAlertFacade.AssignmentID : Guid.Empty;
			}
		}

		/// <summary>
		/// Additional info - source name, which generated alert - mailbox, private folder
		/// </summary>
		public override String MigrationSourceName
		{
			get
			{
				AlertFacadeAbstract mailboxAlertFacade = AggregatedAlerts.FirstOrDefault();
				return mailboxAlertFacade != null ? mailboxAlertFacade.MigrationSourceName : string.Empty;
			}
		}

		/// <summary>
		/// Indicater that alert can be removed
		/// </summary>
		/// <value><c>true</c> if [can remove]; otherwise, <c>false</c>.</value>
		public override bool CanRemove
		{
			get { return true; }
		}
		#endregion       
	}
}
