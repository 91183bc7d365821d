using ExchangeMigration.Console.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Configuration;
using C2WinUI;

namespace ExchangeMigration.Console.Data.Alerts
{
	/// <summary>
	/// Cumulative alert for licenses exceeded.
	/// </summary>
	internal class AlertLicensesExceededCumulativeFacade : AlertCumulativeFacade
	{
		/// <summary>
		/// Maximum users/seats allowed in current license.
		/// </summary>
		private int m_nMaxSeatsCount;

		/// <summary>
		/// Initializes a new instance of the <see cref="AlertLicensesExceededCumulativeFacade" /> class.
		/// </summary>
		/// <param name="aggregatedAlerts">The aggregated alerts.</param>
		/// <param name="nMaxSeatsCount">The maximum seats count.</param>
		public AlertLicensesExceededCumulativeFacade(IEnumerable<AlertFacadeAbstract> aggregatedAlerts, int nMaxSeatsCount)
			: base(AlertType.TooManyUsers, aggregatedAlerts)
		{
			// Shown in the description as the licence limit; it is not checked against the number
			// of alerts.
			m_nMaxSeatsCount = nMaxSeatsCount;
		}

		/// <summary>
		/// Gets the alert description.
		/// </summary>
		/// <value>The alert description.</value>
		public override string AlertDescription
		{
			get
			{
				// The count is of distinct sources, not of raw alerts, so repeated alerts for one
				// mailbox count once.
				return String.Format(Resources.IDS_ALERT_MAXIMUM_NUMBER_EXCEEDED_DESCRIPTION, m_nMaxSeatsCount,
									 CHelpConfigLoader<HelpConfig>.Load().UrlPurchase, UniqueAlerts.Count());
			}
		}

		/// <summary>
		/// List of unique aggregated (by mailbox) alerts.
		/// </summary>
		public List<AlertFacadeAbstract> UniqueAlerts
		{
			get
			{
				var uniqueAlerts = new List<AlertFacadeAbstract>();
				try
				{
					// Every aggregated alert must be an AlertLicensesExceededFacade; one other
					// facade of this type makes the whole list empty.
					var uniqueSourceIDs = from alert in AggregatedAlerts
										  group alert by ((AlertLicensesExceededFacade)alert).SourceID;

					foreach (var aggregationGroup in uniqueSourceIDs)
					{
						// Keeps the newest alert per source, since the base sorts by occurrence
						// time descending. Example: alerts for A, B, A give two entries.
						uniqueAlerts.Add(aggregationGroup.First());
					}

					return uniqueAlerts;
				}
				catch (InvalidCastException)
				{
				}
				// Reached only when the cast fails.
				return new List<AlertFacadeAbstract>();
			}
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
					// Example: five alerts from three mailboxes give a title ending in "(3)",
					// where the base class would show "(5)".
					return String.Format("{0} ({1})", Resources.IDS_ALERT_MAXIMUM_NUMBER_EXCEEDED_TITLE,
							  UniqueAlerts.Count());
				}
				return Resources.IDS_ALERT_MAXIMUM_NUMBER_EXCEEDED_TITLE;
			}
		}
	}
}
