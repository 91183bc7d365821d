using ExchangeMigration.Console.Properties;
using C2ExchangeMigration.Common.Alerts;

namespace ExchangeMigration.Console.Data.Alerts
{
	/// <summary>
	/// Alert when maximum licenses count exceeded.
	/// </summary>
	internal class AlertLicensesExceededFacade : AlertFacade
	{
		/// <summary>
		/// SourceID for alert.
		/// </summary>
		public string SourceID { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="AlertLicensesExceededFacade" /> class.
		/// </summary>
		/// <param name="engineAlert">The engine migration alert.</param>
		public AlertLicensesExceededFacade(MigrationAlertLicensesExceeded engineAlert)
			: base(engineAlert)
		{
			// Copied so grouping by source needs no cast of the engine alert.
			SourceID = engineAlert.SourceID;
		}
	}
}
