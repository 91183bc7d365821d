/*
 * Shared base for the good-news and bad-news alert view models. It holds the services and builds
 * the commands. It also produces the permanent licensing alert and the cumulative failure entries
 * that the derived views merge into their lists. It listens to the alerts service's collection and
 * to job-selected and license-changed messages, and on each it raises property-change
 * notifications so the view re-reads Alerts, LatestAlerts and the empty and count flags. Derived
 * classes supply the clear-list behaviour and override Alerts to filter and regroup the service's
 * alerts.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using C2Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Licensing;
using AlertType = C2ExchangeMigration.Common.Alerts.AlertType;

namespace ExchangeMigration.Console.ViewModels
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal abstract class AlertsViewModelAbstract : ViewModelBase
    {
        #region Member Variables

        // A simple "enum" of alert types for which we generate 'cumulative' alerts
        protected List<AlertType> CumulativeAlertTypes = new List<AlertType>
                {
                    AlertType.MailboxFailed,
                    AlertType.ALERT_TYPE_ITEM_MIGRATION_FAILURE,
                    AlertType.ALERT_TYPE_FOLDER_MIGRATION_FAILURE,
                    AlertType.LicenseExpired,
                    AlertType.ALERT_TYPE_LICENSE_EXPIRATION_WARNING
                };

        /// <summary>
        /// Passed on to the alert settings dialog, together with the connections service and the
        /// certificate store.
        /// </summary>
        protected readonly IMigrationExchangeService m_serviceExchange;

        // We need to count the seat count at any given moment so we will score it in the moment we know where it is correct
        private int m_nCurrentSeatsCount;

        /// <summary>
        /// Source of the current license, both for the permanent licensing alert and for the seat
        /// count given to the licenses-exceeded entry.
        /// </summary>
        private readonly ILicensingServiceConsole m_licensingServiceConsole;

        protected IServiceConnections m_serviceConnections;
        protected ICertificateStore m_certificateStore;

        #endregion

        #region Constructor

        /// <summary>
        /// Each service is checked for null before anything is stored or subscribed.
        /// </summary>
        protected AlertsViewModelAbstract(IMigrationExchangeService serviceExchange, IServiceConnections serviceConnections, IDialogServiceEx dialogService, IAlertsService alertsService, ILicensingServiceConsole licensingService, string strWindowTitle, ICertificateStore certificateStore)
        {
            Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            Ensure.ParamNotNull(serviceConnections, nameof(serviceConnections));
            Ensure.ParamNotNull(dialogService, nameof(dialogService));
            Ensure.ParamNotNull(alertsService, nameof(alertsService));
            Ensure.ParamNotNull(licensingService, nameof(licensingService));
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_serviceExchange = serviceExchange;
            m_serviceConnections = serviceConnections;

            m_certificateStore = certificateStore;

            DialogService = dialogService;

            AlertsService = alertsService;
            // Any change to the service's alert list triggers Update, which makes the view re-read
            // the derived Alerts getter. This is how additions and deletions reach the display.
            AlertsService.Alerts.CollectionChanged += OnCollectionChanged;

            AlertBoxTitle = strWindowTitle;

            m_licensingServiceConsole = licensingService;

            // Build the commands we're going to use 
            CommandDelete = new RelayCommand<AlertFacadeAbstract>(OnCommandDelete);
            CommandViewDetails = new RelayCommand<AlertFacadeAbstract>(OnCommandViewDetails);
            // Clear list takes no parameter and goes to the derived class's OnCommandClearList.
            // Delete and view details receive the clicked alert facade.
            CommandClearList = new RelayCommand(OnCommandClearList);
            CommandAlertSettings = new RelayCommand(OnCommandAlertSettings);

            // Stays empty until a MessageJobSelected that carries a job arrives.
            JobName = string.Empty;

            // Subscribe to messages
            MessengerFactory.Default.Listen<MessageJobSelected>(this, OnMessageJobSelected);
            // A license change only re-raises notifications. The permanent licensing alert and the
            // seat count are read again from the licensing service on the next rebuild.
            MessengerFactory.Default.Listen<MessageLicenseChanged>(this, OnMessageLicenseChanged);

        }


        #endregion

        #region Abstract

        protected abstract void OnCommandClearList();

        #endregion

        #region Properties

        /// <summary>
        /// The derived views override this. The base returns the service's list unchanged.
        /// </summary>
        public virtual ObservableList<AlertFacadeAbstract> Alerts => AlertsService.Alerts;

        public bool IsGoodNews { get; protected set; }

        /// <summary>
        /// Both flags read the virtual Alerts, so in the derived views each evaluation rebuilds the
        /// filtered list.
        /// </summary>
        public bool IsNumberLabelDisplayed => Alerts != null && Alerts.Count > 0;

        /// <summary>
        /// A count of 0 makes IsEmpty true and IsNumberLabelDisplayed false. A null list makes both
        /// false.
        /// </summary>
        public bool IsEmpty => Alerts != null && Alerts.Count == 0;

        public string AlertBoxTitle { get; private set; }

        public IDialogServiceEx DialogService { get; private set; }

        public IAlertsService AlertsService { get; private set; }

        public Guid AssociatedJobId { get; protected set; }

        public string JobName { get; protected set; }

        public ICommand CommandClearList { get; }

        public ICommand CommandDelete { get; }

        public ICommand CommandViewDetails { get; }

        public ICommand CommandAlertSettings { get; }

        #endregion

        #region Private methods

        protected void OnCommandDelete(AlertFacadeAbstract alert)
        {
            try
            {
                // A null parameter means the command fired without a bound alert, and nothing is
                // deleted.
                if (alert == null)
                    return;

                AlertsService.DeleteAlert(alert);
            }
            catch (Exception exc)
            {
                // Log the exception
                CLogFile.Instance.LogException(exc);

                DialogService.MessageBoxService.Show(exc, Resources.IDS_EXCEPTION_FAILED_ALERTS_DELETE);
            }
        }

        protected int GetGoodNewsLatestCount()
        {
            AlertsReportingConfiguration alertSettings = AlertsService.ConsoleSettingsService.DownloadAlertFilterSettings();
            // The setting is fetched from the settings service on every call. Zero or a negative
            // value means 200; any positive value is used as is.
            return alertSettings.GoodNewsShowLatestCount <= 0 ? 200 : alertSettings.GoodNewsShowLatestCount;
        }

        protected int GetBadNewsLatestCount()
        {
            AlertsReportingConfiguration alertSettings = AlertsService.ConsoleSettingsService.DownloadAlertFilterSettings();
            // Same fallback as the good-news count: for example, a stored value of -1 returns 200
            // and 30 returns 30.
            return alertSettings.BadNewsShowLatestCount <= 0 ? 200 : alertSettings.BadNewsShowLatestCount;
        }

        private void OnCommandViewDetails(AlertFacadeAbstract alert)
        {
            DlgAlertDetailsViewModel viewModel = new DlgAlertDetailsViewModel(alert);
            // Opens the details dialog modally and ignores its result.
            DialogService.ShowDialog(viewModel);
        }

        private void OnCommandAlertSettings()
        {
            // The dialog receives IsGoodNews, so each derived view passes its own flag. Only a
            // true result from ShowDialog triggers RefreshAlerts; false or null leaves the alerts
            // as they are.
            DlgAlertsSettingsViewModel viewModel = new DlgAlertsSettingsViewModel(AlertsService.ConsoleSettingsService, m_serviceExchange, m_serviceConnections, DialogService, IsGoodNews, m_certificateStore);

            // If we click OK then we refresh the data
            if (DialogService.ShowDialog(viewModel) == true)
                AlertsService.RefreshAlerts();
        }

        internal IEnumerable<AlertFacadeAbstract> PrepareCumulativeAlerts(List<AlertFacadeAbstract> alertFacades)
        {
            // Three failure types get a generic cumulative facade with a title and singular and
            // plural detail texts. A fourth entry groups licenses-exceeded alerts against the
            // current seat limit. The Where keeps only facades whose AggregatedAlerts is
            // non-empty, so a type with no failures produces no entry. The facades and the seat
            // count are built when this method is called, while the filter runs when the caller
            // enumerates the result.
            return new List<AlertCumulativeFacade>
            {
                new AlertCumulativeFacade(AlertType.ALERT_TYPE_ITEM_MIGRATION_FAILURE, alertFacades, Resources.IDS_ALERTS_FAILED_ITEM_TO_MIGRATE, Resources.IDS_ALERTS_FAILED_ITEM_TO_MIGRATE_DETAILS_SING, Resources.IDS_ALERTS_FAILED_ITEM_TO_MIGRATE_DETAILS_PLURAL),

                new AlertCumulativeFacade(AlertType.ALERT_TYPE_FOLDER_MIGRATION_FAILURE, alertFacades, Resources.IDS_ALERT_FAILED_FOLDER_ACCESS_DENIED, Resources.IDS_ALERT_FAILED_FOLDER_ACCESS_DENIED_DETAILS_SIGNULAR, Resources.IDS_ALERT_FAILED_FOLDER_ACCESS_DENIED_DETAILS_PLURAL),

                new AlertCumulativeFacade(AlertType.MailboxFailed, alertFacades, Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE, Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE_DETAILS_SING, Resources.IDS_ALERTS_FAILED_MAILBOX_TO_MIGRATE_DETAILS_PLURAL),
                
                new AlertLicensesExceededCumulativeFacade(alertFacades, TryGetMaxSeatsCount()),
            }.Where(a => a.AggregatedAlerts.Any());
        }

        internal IEnumerable<AlertFacadePermanent> PreparePermanentAlerts()
        {
            var permanentAlerts = new List<AlertFacadePermanent>
            {
                GenerateLicensingPermanentAlert()
            };

            // GenerateLicensingPermanentAlert returns null when the license needs no notice, so
            // the result holds zero or one item.
            permanentAlerts.RemoveAll(x => x == null);

            return permanentAlerts;
        }

        private AlertFacadePermanent GenerateLicensingPermanentAlert()
        {
            // The checks below run in order: no license, then an unexpired trial, then an expired
            // license. A non-trial license that has not expired produces no alert.
            LicenseKeyDescEx license = m_licensingServiceConsole.License;

            if (license == null)
            {
                // A missing license gets a system-type alert stamped with DateTime.Now, so its
                // time is renewed on every rebuild.
                return new AlertFacadePermanent(
                    strTitle: Resources.IDS_ALERTS_PERMANENT_LICENSE_EMPTY_TITLE,
                    strDescription: Resources.IDS_LICENSE_CANNOT_DOWNLOAD,
                    bIsGoodNews: false,
                    occurrenceTime: DateTime.Now,
                    alertType: AlertType.ALERT_TYPE_SYSTEM
                );
            }

            var isExpired = license.IsExpired();
            var isTrial = license.IsTrial;

            // An unexpired trial shows an expiration warning, with the pricing URL formatted into
            // its description.
            if (isTrial && !isExpired)
            {
                var description = string.Format(Resources.IDS_ALERTS_PERMANENT_TRIAL_DESCRIPTION, Urls.UrlLicensingPricing);

                return new AlertFacadePermanent(
                    strTitle: Resources.IDS_ALERTS_PERMANENT_TRIAL_TITLE,
                    strDescription: description,
                    bIsGoodNews: false,
                    occurrenceTime: DateTime.Now,
                    alertType: AlertType.ALERT_TYPE_LICENSE_EXPIRATION_WARNING
                );
            }
            // Reached for any expired license, trial or not, since the unexpired-trial case has
            // already returned above.
            if (isExpired)
            {
                return new AlertFacadePermanent(
                    strTitle: Resources.IDS_ALERTS_PERMANENT_LICENSE_RETAIL_EXPIRED_TITLE,
                    strDescription: Resources.IDS_ALERTS_PERMANENT_LICENSE_RETAIL_EXPIRED_DESC,
                    bIsGoodNews: false,
                    occurrenceTime: DateTime.Now,
                    alertType: AlertType.ALERT_TYPE_SYSTEM
                );
            }

            return null;
        }

        private void OnMessageJobSelected(MessageJobSelected msg)
        {
            try
            {
                // A message without a job leaves the current job id and name unchanged.
                if (msg.MigrationJob == null)
                    return;

                // Stores the selected job's id and name; Update then re-raises the list
                // notifications.
                AssociatedJobId = msg.MigrationJob.ID;
                JobName = msg.MigrationJob.JobName;

                Update();
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
            }
        }

        private void OnMessageLicenseChanged(MessageLicenseChanged obj)
        {
            try
            {
                Update();
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
            }
        }

        private void Update()
        {
            // LatestAlerts is named by a string because it is declared only in the derived
            // classes, so nameof cannot reach it from here.
            OnPropertyChanged(nameof(AlertBoxTitle));
            OnPropertyChanged(nameof(Alerts));
            OnPropertyChanged("LatestAlerts");
            OnPropertyChanged(nameof(IsEmpty));
            OnPropertyChanged(nameof(IsNumberLabelDisplayed));
        }

        /// <summary>
        /// Raised by the alerts service's list. Any error while notifying is logged and swallowed,
        /// so it does not propagate back to the code that changed the collection.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                Update();
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
            }
        }

        /// <summary>
        /// Caches the last seat count read from a license in m_nCurrentSeatsCount. If License
        /// returns null, the previous value is reused, which is 0 before any license has been seen.
        /// For example, once 10 seats have been read, a later null license still yields 10. If
        /// reading throws, the exception is logged and 0 is returned.
        /// </summary>
        private int TryGetMaxSeatsCount()
        {
            try
            {
                LicenseKeyDescEx license = m_licensingServiceConsole.License;
                if (license != null)
                    m_nCurrentSeatsCount = license.SeatsCount;

                return m_nCurrentSeatsCount;
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
            }
            return 0;
        }

        #endregion 

    }
}
