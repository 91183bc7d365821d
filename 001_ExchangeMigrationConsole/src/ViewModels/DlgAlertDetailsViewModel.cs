/*
 * Prepares the text for an alert details dialog, with HTML "<BR>" tags as line breaks in
 * AlertFormattedDetails. A cumulative alert gets its own description followed by one block per
 * contained alert. Any other alert gets a single "time - title" heading and its description.
 */
using System.Text;
using System.Windows;

using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Properties;
using System.Collections.Generic;

namespace ExchangeMigration.Console.ViewModels
{
    internal class DlgAlertDetailsViewModel
        : ViewModelBase
    {
        #region Public properties
        public string WindowTitle { get; private set; }
        public string AlertTitle { get; private set; }
        public string AlertFormattedDetails { get; set; }
        #endregion

        #region Constructor
        public DlgAlertDetailsViewModel(AlertFacadeAbstract alert)
        {
            // The pattern match sends cumulative alerts, including subclasses such as the
            // licenses-exceeded variant, to the detailed layout.
            if (alert is AlertCumulativeFacade alertsCumulative)
            {
                InitializeCumulative(alertsCumulative);
            }
            else
            {
                InitializeStandardPreview(alert);
            }
        }

        private void InitializeStandardPreview(AlertFacadeAbstract alert)
        {
            WindowTitle = alert.IsGoodNews ? Properties.Resources.IDS_ALERTS_DETAILS_GOOD_NEWS_TITLE :
                                             Properties.Resources.IDS_ALERTS_DETAILS_BAD_NEWS_TITLE;
            // For example, an alert with OccurrenceTime 10:15 and title "Job failed" gets the
            // heading "10:15 - Job failed", using the default string form of OccurrenceTime.
            AlertTitle = string.Format("{0} - {1}", alert.OccurrenceTime, alert.AlertTitle);
            StringBuilder alertDetails = new StringBuilder();
            // Starts with a blank HTML line so the description sits below the heading.
            alertDetails.AppendLine("<BR>");
            alertDetails.AppendLine(alert.AlertDescription + "<BR>");
            AlertFormattedDetails = alertDetails.ToString();
        }

        private void InitializeCumulative(AlertCumulativeFacade alert)
        {
            WindowTitle = alert.IsGoodNews ? Properties.Resources.IDS_ALERTS_DETAILS_GOOD_NEWS_TITLE :
                                             Properties.Resources.IDS_ALERTS_DETAILS_BAD_NEWS_TITLE;
            // The cumulative title is used as is; each contained alert's time is listed in its own
            // block instead.
            AlertTitle = alert.AlertTitle;

            StringBuilder alertDetails = new StringBuilder();
            alertDetails.AppendLine(alert.AlertDescription + "<BR>");

            List<AlertFacadeAbstract> alerts;
            // The licenses-exceeded cumulative alert lists UniqueAlerts, and every other
            // cumulative alert lists AggregatedAlerts.
            if (alert is AlertLicensesExceededCumulativeFacade alertCumulative)
                alerts = alertCumulative.UniqueAlerts;
            else
                alerts = alert.AggregatedAlerts;

            foreach (AlertFacadeAbstract alertCurrent in alerts)
            {
                alertDetails.AppendLine("<BR>"); //HTML new line

                // Title, mailbox, job and description lines are skipped when empty or whitespace,
                // so each block holds only the fields that alert has.
                if (!string.IsNullOrWhiteSpace(alertCurrent.AlertTitle))
                {
                    alertDetails.AppendLine(alertCurrent.AlertTitle + "<BR>");
                }

                if (!string.IsNullOrWhiteSpace(alertCurrent.MigrationSourceName))
                {
                    alertDetails.AppendLine("Mailbox: " + alertCurrent.MigrationSourceName + "<BR>");
                }

                if (!string.IsNullOrWhiteSpace(alertCurrent.JobName))
                {
                    alertDetails.AppendLine("Job: " + alertCurrent.JobName + "<BR>");
                }

                // The time line is always written; its resource string is used as a format string,
                // and "<BR>" is appended to it before formatting.
                alertDetails.AppendLine(string.Format(Resources.IDS_ALERT_TIME_OF_OCCURRENCE + "<BR>", alertCurrent.OccurrenceTime));

                if (!string.IsNullOrWhiteSpace(alertCurrent.AlertDescription))
                {
                    alertDetails.AppendLine(string.Format(Resources.IDS_ALERT_INFORMATION, alertCurrent.AlertDescription));
                }
            }

            AlertFormattedDetails = alertDetails.ToString();
        }
        #endregion
    }
}
