/*
 * Provides the shared logic for the wizard's final connection-configuration page, and the view
 * model for each step listed on it. ConfigureConnection marks the page InProgress and awaits the
 * subclass hook OnConfigureConnection. It then derives the final status from the steps the hook
 * placed in ConfigurationSteps. Each ConfigurationStepViewModel holds a status, a description and
 * an error report, raises ActionStatusChanged when its status changes, and opens a details dialog
 * on request. Status changes on the page are passed on to ConfigurationStatusChanged subscribers.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal abstract class PageConnectionConfigurationViewModel : PageConnectionSettingsBaseViewModel
    {
        private CheckActionState m_status;
        /// <summary>
        /// Exactly one of these three flags is true after construction; later setter calls can
        /// change that.
        /// </summary>
        private bool             m_bIsTargetConnection;
        private bool             m_bIsSourceDomainConnection;
        private bool             m_bIsSourceNoDomainConnection;

        public event Action<CheckActionState> ConfigurationStatusChanged;

        public bool IsTargetConnection
        {
            get => m_bIsTargetConnection;
            set => SetProperty(ref m_bIsTargetConnection, value);
        }

        public bool IsSourceDomainConnection
        {
            get => m_bIsSourceDomainConnection;
            set => SetProperty(ref m_bIsSourceDomainConnection, value);
        }

        public bool IsSourceNoDomainConnection
        {
            get => m_bIsSourceNoDomainConnection;
            set => SetProperty(ref m_bIsSourceNoDomainConnection, value);
        }

        public CheckActionState ConfigurationStatus
        {
            get => m_status;
            set
            {
                // The event fires only when SetProperty reports a change, so assigning the same
                // status twice notifies once.
                if (SetProperty(ref m_status, value))
                    NotifyConfigurationStatusChanged(value);
            }
        }

        public string LearnMoreUrl { get; private set; }

        public ObservableListEx<ConfigurationStepViewModel> ConfigurationSteps { get; private set; }

        protected PageConnectionConfigurationViewModel(ConnectionConfigurationModel configuration, string strLearnMoreUrl,
                                                       bool bIsTargetConnection, bool bIsNoDomainConnection,
                                                       IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(configuration,
                   Resources.IDS_CONNECTION_CONFIGURATION_PAGE_NAME,
                   serviceDialogs, serviceMessageBox)
        {
            LearnMoreUrl = strLearnMoreUrl;
            ConfigurationSteps = new ObservableListEx<ConfigurationStepViewModel>();

            m_bIsTargetConnection = bIsTargetConnection;
            // Example: target false and no-domain true leaves only IsSourceNoDomainConnection
            // true; target true clears both source flags whatever the no-domain argument is. The
            // fields are set directly, so no change notifications are raised here.
            m_bIsSourceDomainConnection = !bIsTargetConnection && !bIsNoDomainConnection;
            m_bIsSourceNoDomainConnection = !bIsTargetConnection && bIsNoDomainConnection;
        }

        //
        // Public methods
        //

        public async Task<CheckActionState> ConfigureConnection(Connection connection, CancellationToken cancellation)
        {
            C2Common.Ensure.ParamNotNull(connection, nameof(connection));

            // Set before the hook runs so that subscribers see the check start.
            ConfigurationStatus = CheckActionState.InProgress;

            try
            {
                await OnConfigureConnection(connection, cancellation);

                // A single failed step fails the whole page; with no steps at all the result is
                // Finished.
                if (ConfigurationSteps.Any(step => step.ActionStatus == CheckActionState.Failure))
                {
                    ConfigurationStatus = CheckActionState.Failure;
                }
                else
                {
                    ConfigurationStatus = CheckActionState.Finished;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation goes on to the caller instead of becoming Failure.
                throw;
            }
            catch (Exception)
            {
                // Any other exception becomes Failure rather than escaping to the caller.
                ConfigurationStatus = CheckActionState.Failure;
            }

            return ConfigurationStatus;
        }

        //
        // Implementation
        //

        protected virtual Task OnConfigureConnection(Connection connection, CancellationToken cancellation)
        {
            // Does nothing by default, so a subclass that does not override it ends Finished with
            // no steps.
            return Task.FromResult(0);
        }

        //
        // Events notification
        //
        private void NotifyConfigurationStatusChanged(CheckActionState state)
        {
            if (ConfigurationStatusChanged == null)
            {
                return;
            }

            ConfigurationStatusChanged(state);
        }
    }

    /// <summary>
    /// One row in ConfigurationSteps; the page reads each row's ActionStatus to decide overall
    /// success.
    /// </summary>
    internal class ConfigurationStepViewModel : ViewModelBase
    {
        #region Events

        public event Action<CheckActionState> ActionStatusChanged;

        #endregion

        #region Data members

        private IDialogService               m_serviceDialogs;
        private CheckActionState             m_status;
        private ErrorMessageReport           m_errorReport;
        private bool                         m_bShowLinkInErrorReportInline;

        #endregion

        #region Properties

        public CheckActionState ActionStatus
        {
            get
            {
                return m_status;
            }
            set
            {
                // Subclasses can substitute the incoming state through OnActionStateChanging
                // before it is stored; the event fires only when the stored value actually
                // changes.
                value = OnActionStateChanging(value);
                if (SetProperty(ref m_status, value))
                {
                    OnActionStatusChanged(value);
                }
            }
        }

        public string Url
        {
            get => m_strUrl;
            set => SetProperty(ref m_strUrl, value);
        }

        public string Description
        {
            get => m_strDescription;
            set => SetProperty(ref m_strDescription, value);
        }

        public ErrorMessageReport ErrorReport
        {
            get => m_errorReport;
            set => SetProperty(ref m_errorReport, value);
        }

        public bool ShowLinkInErrorReportInline
        {
            get => m_bShowLinkInErrorReportInline;
            set => SetProperty(ref m_bShowLinkInErrorReportInline, value);
        }

        public RelayCommand CommandShowDetails { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Protected so subclasses can read the step's own link; the three-argument Update uses it
        /// as the report link.
        /// </summary>
        protected string      m_strUrl = string.Empty;
        private string        m_strDescription = string.Empty;

        public ConfigurationStepViewModel(IDialogService serviceDialogs, string strDescription, string strUrl)
        {
            C2Common.Ensure.ParamNotNull(serviceDialogs, nameof(serviceDialogs));

            m_serviceDialogs = serviceDialogs;
            m_strDescription = strDescription;
            m_strUrl = strUrl;
            
            CommandShowDetails = new RelayCommand(OnCommandShowDetails);
        }

        #endregion

        #region Methods

        public void Update(CheckActionState status, string strDescription)
        {
            ActionStatus = status;
            Description = strDescription;
        }

        public void Update(CheckActionState status, string strDescription, string strDetails)
        {
            Update(status, strDescription);
            // Uses the step's own Url as the report link and keeps the link out of the inline
            // position.
            ErrorReport = new DefaultErrorMessageReport(m_strUrl, strDetails);
            ShowLinkInErrorReportInline = false;
        }

        public void Update(CheckActionState status, string strDescription, string strDetails, string strLearnMoreLink, bool bShowLearnMoreInline)
        {
            Update(status, strDescription);
            // Here the caller chooses both the link and whether it is shown inline.
            ErrorReport = new DefaultErrorMessageReport(strLearnMoreLink, strDetails);
            ShowLinkInErrorReportInline = bShowLearnMoreInline;
        }

        protected virtual CheckActionState OnActionStateChanging(CheckActionState state)
        {
            return state;
        }

        protected virtual void OnActionStatusChanged(CheckActionState state)
        {
            NotifyActionStatusChanged(state);
        }

        #region Command Handlers

        private void OnCommandShowDetails()
        {
            try
            {
                // The dialog gets the current status, report and inline flag; a step whose report
                // was never set passes null.
                var viewmodel = new DlgConfigurationDetailsViewModel(m_status, m_errorReport, m_bShowLinkInErrorReportInline);
                m_serviceDialogs.ShowDialog(viewmodel);
            }
            catch (Exception)
            {
            }
        }
        
        #endregion

        #region Implementation

        private void NotifyActionStatusChanged(CheckActionState state)
        {
            if (ActionStatusChanged == null)
            {
                return;
            }

            ActionStatusChanged(state);
        }

        #endregion

        #endregion
    }
}
