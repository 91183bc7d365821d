/*
 * Builds the alert settings dialog from the configuration that the console settings service
 * downloads. The alert entries are split into a fixed set of good-news and bad-news option rows,
 * with a sending-frequency model for each side, one connection settings model and two "show
 * latest" counts. On OK the rows and models are put back together into a new configuration. Email
 * settings are validated only when some row asks for email notification, and the result is
 * uploaded before the dialog closes. A failed check switches to tab index 2 and warns, and the
 * dialog stays open.
 */
using C2Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using C2ExchangeMigration.Common.Settings.Reporting;

namespace ExchangeMigration.Console.ViewModels
{
    internal class DlgAlertsSettingsViewModel : DialogViewModel
    {
        /// <summary>
        /// Settings come from this service in the constructor and go back through it in
        /// OnCommandOk.
        /// </summary>
        private IConsoleSettingsService m_consoleSettings;
        private int m_iSelectedTab;
        private int m_iGoodNewsShowLatestCount;
        private int m_iBadNewsShowLatestCount;
        private string m_strBadNewsLatestCountInfo;
        private string m_strGoodNewsLatestCountInfo;

        public List<AlertNotificationOptionsViewModel> GoodNewsCheckBoxes { get; private set; }
        public List<AlertNotificationOptionsViewModel> BadNewsCheckBoxes { get; private set; }
        public AlertSendingFrequencyViewModel GoodNewsFrequencyViewModel { get; private set; }
        public AlertSendingFrequencyViewModel BadNewsFrequencyViewModel { get; private set; }
        public AlertConnectionSettingsViewModel ConnectionSettings { get; private set; }

        public int SelectedIndex
        {
            get { return m_iSelectedTab; }
            set { SetProperty(ref m_iSelectedTab, value); }
        }

        public int GoodNewsShowLatestCount
        {
            get { return m_iGoodNewsShowLatestCount; }
            set { SetProperty(ref m_iGoodNewsShowLatestCount, value); }
        }

        public int BadNewsShowLatestCount
        {
            get { return m_iBadNewsShowLatestCount; }
            set { SetProperty(ref m_iBadNewsShowLatestCount, value); }
        }
        public string BadNewsLatestCountInfo
        {
            get { return m_strBadNewsLatestCountInfo; }
            set { SetProperty(ref m_strBadNewsLatestCountInfo, value); }
        }

        public string GoodNewsLatestCountInfo
        {
            get { return m_strGoodNewsLatestCountInfo; }
            set { SetProperty(ref m_strGoodNewsLatestCountInfo, value); }
        }

        /// <summary>
        /// Each row is built from the first configuration entry whose Alerts list contains that
        /// type; when no entry matches, FirstOrDefault hands null to CreateModel. The order of the
        /// Add calls sets the row order, and OnCommandOk collects GetData results in this same
        /// order.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Jak ktoś się podejmie refactoryzacji tego to proszę bardzo...")]
        public DlgAlertsSettingsViewModel(
            IConsoleSettingsService consoleSettingsService,
            IMigrationExchangeService serviceExchange,
            IServiceConnections serviceConnections,
            IDialogServiceEx dialog,
            bool isGoodNews,
            ICertificateStore certificateStore)
            :base(dialog, dialog.MessageBoxService)
        {
            Ensure.ParamNotNull(consoleSettingsService, "consoleSettingsService");
            Ensure.ParamNotNull(serviceExchange, "serviceExchange");
            Ensure.ParamNotNull(serviceConnections, "serviceConnections");
            Ensure.ParamNotNull(certificateStore, "certificateStore");
            m_consoleSettings = consoleSettingsService;

            // Tab 0 is the good-news page and tab 1 the bad-news page; validation later moves to
            // index 2 for sending problems.
            m_iSelectedTab = isGoodNews ? 0 : 1;
            AlertsReportingConfiguration settings = m_consoleSettings.DownloadAlertFilterSettings();

            ConnectionSettings = new AlertConnectionSettingsViewModel(
                    serviceExchange,
                    serviceConnections,
                    dialog,
                    settings,
                    certificateStore
                );

            GoodNewsCheckBoxes = new List<AlertNotificationOptionsViewModel>();
            BadNewsCheckBoxes = new List<AlertNotificationOptionsViewModel>();

            // One factory instance builds all fourteen rows.
            var factory = new AlertNotificationOptionsFactory();

            GoodNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.HandCopyFull)))
            );
            GoodNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.HandCopyPartially)))
            );
            GoodNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.FullCopyContinued)))
            );
            GoodNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.MigrationCommitted)))
            );
            GoodNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.StartMigrationSent)))
            );
            GoodNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.IncrementalSyncSent)))
            );

            BadNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.SourceHostServerUnavailable)))
            );
            BadNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.TargetHostServerUnavailable)))
            );
            BadNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.LicenseError)))
            );
            BadNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.MigrationFailed)))
            );
            BadNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.InitMigrationError)))
            );
            BadNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.CopyRequestAlreadyExists)))
            );
            BadNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.StatusChange)))
            );
            BadNewsCheckBoxes.Add(
                factory.CreateModel(settings.Alerts.FirstOrDefault(x => x.Alerts.Contains(AlertType.LogfileChange)))
            );

            // Each frequency model starts from the stored frequency kind and its value, and
            // OnCommandOk reads both back unchanged.
            GoodNewsFrequencyViewModel = new AlertSendingFrequencyViewModel()
            {
                FrequencySelected = settings.GoodNewsSendingFrequency,
                FrequencyValue = settings.GoodNewsSendingFrequencyValue,
            };

            BadNewsFrequencyViewModel = new AlertSendingFrequencyViewModel()
            {
                FrequencySelected = settings.BadNewsSendingFrequency,
                FrequencyValue = settings.BadNewsSendingFrequencyValue,
            };

            // Any count that is not positive falls back to 200: a stored 0 or -5 shows 200, while
            // a stored 50 stays 50.
            GoodNewsShowLatestCount = settings.GoodNewsShowLatestCount > 0 ? settings.GoodNewsShowLatestCount : 200;
            BadNewsShowLatestCount = settings.BadNewsShowLatestCount > 0 ? settings.BadNewsShowLatestCount : 200;

            GoodNewsLatestCountInfo = Resources.IDS_INFO_GOOD_NEWS_DISPLAY_COUNT;
            BadNewsLatestCountInfo = Resources.IDS_INFO_BAD_NEWS_DISPLAY_COUNT;
        }

        /// <summary>
        /// Any exception while building, validating or uploading shows an error and keeps the
        /// dialog open. base.OnCommandOk runs only after the upload succeeds.
        /// </summary>
        protected override void OnCommandOk()
        {
            try
            {
                List<AlertReportingConfiguration> list = new List<AlertReportingConfiguration>();

                // Good-news rows come first, then bad-news rows, so the list keeps the order the
                // constructor used.
                list.AddRange(GoodNewsCheckBoxes.Select(x => x.GetData()));
                list.AddRange(BadNewsCheckBoxes.Select(x => x.GetData()));

                // The bad-news count is passed before the good-news count, so keep this argument
                // order aligned with the constructor's parameters.
                AlertsReportingConfiguration data = new AlertsReportingConfiguration(
                    list,
                    ConnectionSettings.GetSettings(),
                    GoodNewsFrequencyViewModel.FrequencySelected,
                    GoodNewsFrequencyViewModel.FrequencyValue,
                    BadNewsFrequencyViewModel.FrequencySelected,
                    BadNewsFrequencyViewModel.FrequencyValue,
                    BadNewsShowLatestCount,
                    GoodNewsShowLatestCount
                );

                // Returning here skips both the upload and base.OnCommandOk, so nothing is saved
                // and the dialog remains open for correction.
                if (ValidateSendingSettings(data) == false)
                {
                    return;
                }

                m_consoleSettings.UploadAlertFilterSettings(data);
                base.OnCommandOk();
            }
            catch (Exception)
            {
                MessageBoxService.ShowError(Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Checks run in a fixed order, connection first, then presence of addresses, then format,
        /// and the first failure stops validation with a single warning.
        /// </summary>
        private bool ValidateSendingSettings(AlertsReportingConfiguration settings)
        {
            // When no alert requests email, no connection or recipients are needed, so any sending
            // settings pass.
            if (settings.Alerts.Any(x => x.EmailNotification) == false)
            {
                return true;
            }

            if (settings.SendingSettings.ServerConnection == null)
            {
                SelectedIndex = 2;
                MessageBoxService.ShowWarning(Resources.IDS_ALERT_SETTINGS_VALIDATE_CONNECTION);
                return false;
            }

            if (AreThereNoAddressesProvided(settings.SendingSettings))
            {
                SelectedIndex = 2;
                MessageBoxService.ShowWarning(Resources.IDS_NO_EMAILS_PROVIDED);
                return false;
            }

            // Recipient lists are only reached once at least one address is known to exist, and
            // any malformed entry fails the whole save.
            List<string> invalidAddresses = GetInvalidAddresses(
                settings.SendingSettings.ToRecipients,
                settings.SendingSettings.CcRecipients,
                settings.SendingSettings.BccRecipients);

            if (invalidAddresses.Any())
            {
                SelectedIndex = 2;
                // Every invalid address is listed in the warning, one per line.
                MessageBoxService.ShowWarning(string.Format(Resources.IDS_INVALID_EMAIL_ADDRESSES, string.Join(Environment.NewLine, invalidAddresses)));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each address is tested by wrapping it in a CEmailAddress. Results are kept in To, Cc,
        /// Bcc order and duplicates are not removed.
        /// </summary>
        private List<string> GetInvalidAddresses(IEnumerable<string> addressesTo, IEnumerable<string> addressesCC, IEnumerable<string> addressesBCC)
        {
            List<string> invalidEmails = new List<string>();
            invalidEmails.AddRange(
                addressesTo.Where(x => new CEmailAddress(x).IsValidFormat() == false)
            );
            invalidEmails.AddRange(
                addressesCC.Where(x => new CEmailAddress(x).IsValidFormat() == false)
            );
            invalidEmails.AddRange(
                addressesBCC.Where(x => new CEmailAddress(x).IsValidFormat() == false)
            );

            return invalidEmails;
        }

        /// <summary>
        /// Only the first entry of each list is examined. The result is true when every list is
        /// empty or starts with a null or empty string, for example To = [""] with empty Cc and
        /// Bcc.
        /// </summary>
        private bool AreThereNoAddressesProvided(MigrationReportSendingSettings sendingSettings)
        {
            return string.IsNullOrEmpty(sendingSettings.ToRecipients.FirstOrDefault())
                    && string.IsNullOrEmpty(sendingSettings.CcRecipients.FirstOrDefault())
                    && string.IsNullOrEmpty(sendingSettings.BccRecipients.FirstOrDefault());
        }
    }
}
