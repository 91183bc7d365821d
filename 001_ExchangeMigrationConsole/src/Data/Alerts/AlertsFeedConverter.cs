using System.Collections.Generic;
using System.Linq;
using C2Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Settings;

namespace ExchangeMigration.Console.Data.Alerts
{
    /// <summary>
    /// Turns engine alerts into display facades, keeping only the types the user chose to show.
    /// </summary>
    class AlertsFeedConverter
    {
        /// <summary>
        /// list of alert types allowed to be converted according with settings
        /// </summary>
        private List<AlertType> m_alertFilterSettings;

	    #region Constructors
	    /// <summary>
	    /// Initializes a new instance of the <see cref="AlertsFeedConverter"/> class.
	    /// </summary>
	    /// <param name="alertsFilterSettings">The alerts filter settings.</param>
		public AlertsFeedConverter(AlertsReportingConfiguration alertsFilterSettings)
	    {
	        // Filled once here; a change to the settings after construction is not seen.
	        m_alertFilterSettings = new List<AlertType>();
            // Throws when the settings are null, before they are read.
            Ensure.ParamNotNull(alertsFilterSettings, "m_alertFilterSettings");
            // Only groups with ShowAlert set add their types; a type that appears in no shown
            // group is dropped.
            foreach (var setting in alertsFilterSettings.Alerts.Where(x => x.ShowAlert))
            {
                m_alertFilterSettings.AddRange(setting.Alerts);
            }
	    }
	    #endregion

	    #region Public methods

	    /// <summary>
        /// converts engine alerts collection to alerts facade collection. GUI friendly.
        /// </summary>
        /// <param name="alerts">IEnumerable engine aleerts</param>
        /// <returns>IEnumerable alert facades collection</returns>
        public IEnumerable<AlertFacadeAbstract> ConvertAlertsCollection(IEnumerable<MigrationAlert> alerts)
        {
            Ensure.ParamNotNull(alerts, "alerts");
            List<AlertFacadeAbstract> items = new List<AlertFacadeAbstract>();
            // A type listed in more than one shown group still passes once, since Contains only
            // tests membership.
            foreach (var engineAlert in alerts.Where(a => m_alertFilterSettings.Contains(a.AlertType)))
            {
                // Licence alerts get their own facade so they can later be grouped by source.
                MigrationAlertLicensesExceeded limitAlert = engineAlert as MigrationAlertLicensesExceeded;
                if (limitAlert == null)
                {
                    items.Add(new AlertFacade(engineAlert));
                }
                else
                {
                    items.Add(new AlertLicensesExceededFacade(limitAlert));
                }
            }
            // Order follows the input; grouping into cumulative alerts happens elsewhere.
            return items;
		}
		#endregion
	}
}
