using ExchangeMigration.Console.Properties;
using System;
using System.Windows;
using C2ExchangeMigration.Common.Alerts;

namespace ExchangeMigration.Console.Data.Alerts
{
	/// <summary>
	/// Facade for GUI, providing alerts. Functionality based on MigrationAlert class.
	/// </summary>
	internal class AlertFacadePermanent : AlertFacadeAbstract
	{
		/// <summary>
		/// true - good news in the alert - for color changes
		/// </summary>
		private bool m_bIsGoodNews;

		/// <summary>
		/// Alert type
		/// </summary>
		private AlertType m_alertType;

		/// <summary>
		/// Time of the alert occurrence
		/// </summary>
		private DateTime m_occurrenceTime;

		/// <summary>
		/// Alert's title
		/// </summary>
		private string m_strTitle;

		/// <summary>
		/// Alert's description
		/// </summary>
		private string m_strDescription;

		/// <summary>
		/// Initializes a new instance of the <see cref="AlertFacadePermanent"/> class for custom alerts.
		/// </summary>
		/// <param name="strTitle">Title of the alert</param>
		/// <param name="strDescription">Description of the alert</param>
		/// <param name="bIsGoodNews">Is it good or bad news. They will have different colors in the alert list.</param>
		/// <param name="occurrenceTime">Time of the alert occurence.</param>
		/// <param name="alertType">Type of the alert</param>
		public AlertFacadePermanent(string strTitle, string strDescription, bool bIsGoodNews, DateTime occurrenceTime, AlertType alertType)
		{
			// Built from plain values rather than an engine alert, so no job, assignment or source
			// is attached.
			m_strTitle = strTitle;
			m_occurrenceTime = occurrenceTime;
			m_strDescription = strDescription;
			m_alertType = alertType;
			m_bIsGoodNews = bIsGoodNews;
		}

		/// <summary>
		/// Occurrence time of the alert.
		/// </summary>
		/// <value></value>
		public override DateTime OccurrenceTime
		{
			get { return m_occurrenceTime;}
		}

		/// <summary>
		/// Alert type
		/// </summary>
		/// <value></value>
		public override AlertType AlertType
		{
			get { return m_alertType; }
		}

		/// <summary>
		/// true if it is good news - we will change the foreground color later.
		/// </summary>
		/// <value></value>
		public override bool IsGoodNews
		{
			get { return m_bIsGoodNews; }
		}

		/// <summary>
		/// Gets the alert title.
		/// </summary>
		/// <value></value>
		public override string AlertTitle
		{
			get { return m_strTitle; }
		}

		/// <summary>
		/// Gets the alert description.
		/// </summary>
		/// <value></value>
		public override string AlertDescription
		{
			get { return m_strDescription; }
		}

		/// <summary>
		/// Gets the job id - for mailbox alerts.
		/// </summary>
		/// <value>Empty guid always</value>
		public override Guid JobId
		{
			// Permanent alerts belong to no job; IsGlobal is fixed to true to match.
			get { return Guid.Empty; }
		}

		/// <summary>
		/// Gets the jobs name.
		/// </summary>
		/// <value>Empty string always</value>
		public override string JobName
		{
			get { return String.Empty; }
		}

		/// <summary>
		/// true if global alert - like steaming pst or account profile empty
		/// </summary>
		/// <value></value>
		public override bool IsGlobal
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the alert id - it's always Guid.Empty for the permanent alerts.
		/// </summary>
		/// <value></value>
		public override Guid AlertId
		{
			// Every permanent alert shares Guid.Empty, so this id cannot tell two of them apart.
			get { return Guid.Empty; }
		}

		/// <summary>
		/// Provides visibilty of the error or warning/information icon
		/// </summary>
		/// <value>Visibilty</value>
		public override Visibility IconVisibility
		{
			// Good-news alerts show no icon; only warnings and errors do.
			get { return IsGoodNews ? Visibility.Collapsed : Visibility.Visible; }
		}

		/// <summary>
		/// Gets the assignment ID.
		/// </summary>
		/// <value>The assignment ID.</value>
		public override Guid AssignmentID
		{
			get { return Guid.Empty; }
		}

		/// <summary>
		/// Additional info - source name, which generated alert - mailbox, private folder
		/// </summary>
		public override String MigrationSourceName
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Indicater that alert can be removed
		/// </summary>
		/// <value><c>true</c> if [can remove]; otherwise, <c>false</c>.</value>
		public override bool CanRemove
		{
			// Permanent alerts stay in the list; the user cannot dismiss them.
			get { return false; }
		}
	}
}
