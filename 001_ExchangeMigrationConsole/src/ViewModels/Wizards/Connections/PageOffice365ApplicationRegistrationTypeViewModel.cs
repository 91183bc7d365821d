/*
 * Drives the wizard page where the user picks automatic or manual app registration for an Office
 * 365 connection. In automatic mode the Azure login command fetches an OAuth token through the
 * exchange service. It stores the account, tenant and token in the shared configuration model,
 * then raises OnUserLoggedAutoMode so the owner can move on. OnPageLeaving lets manual mode
 * through untouched; otherwise it blocks while a login runs, clears any client secret and requires
 * a signed-in account. The header, logged-in text and help link depend on whether the page serves
 * the source or the target side.
 */
using EVVEREL.Authentication;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Exchange.Client;
using Microsoft.Identity.Client;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal class PageOffice365ApplicationRegistrationTypeViewModel : PageConnectionSettingsBaseViewModel
    {
        #region Construction

        public PageOffice365ApplicationRegistrationTypeViewModel(
            IMigrationExchangeService serviceExchange,
            ConnectionConfigurationOffice365Model configuration,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            bool bSource
        )
            : base(configuration, Resources.IDS_WIZARD_CONNECTION_REGISTRATION_TYPE_PAGE_NAME, serviceDialogs, serviceMessageBox)
        {
            C2Common.Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            m_serviceExchange = serviceExchange;
            // A stored e-mail address marks a previously configured connection. Edit mode only
            // changes the message ThrowIfUserNotLogged shows; IsUserLogged still starts false, so
            // a fresh login is required.
            m_strUserEmailAddress = configuration.Current.UserEmailAddress;
            if (!string.IsNullOrWhiteSpace(m_strUserEmailAddress))
            {
                m_bIsEditMode = true;
            }
            m_bIsUserLogged = false;
            CommandAzureLogin = new RelayCommand(OnCommandAzureLogin);
            IsLoggingInProgress = false;
            m_bIsManuallyRegistered = configuration.IsManualConfiguration;
            m_bSource = bSource;
            m_strHeader = GetHeader();
            m_strLoggedInText = GetLoggedInText();
            if (m_bSource)
            {
                m_strRegistrationTypeUrl = Common.Urls.HelpConfigurationOffice365PageSourceApplicationRegistrationType;
            }
            else
            {
                m_strRegistrationTypeUrl = Common.Urls.HelpConfigurationOffice365PageTargetApplicationRegistrationType;
            }
        }
        #endregion Construction

        #region Properties

        public RelayCommand CommandAzureLogin { get; private set; }
        public bool IsManuallyRegistered
        {
            get => m_bIsManuallyRegistered;
            set
            {
                SetProperty(ref m_bIsManuallyRegistered, value);

                var configuration = Configuration as ConnectionConfigurationOffice365Model;
                if(configuration == null)
                {
                    return;
                }
                // Pushes the choice into the shared model, whose OnIsManualConfigurationChanged
                // event the owning dialog listens to when showing or hiding the manual page.
                configuration.IsManualConfiguration = m_bIsManuallyRegistered;
            }
        }
        public string UserEmailAddress
        {
            get => m_strUserEmailAddress;
            set
            {
                SetProperty(ref m_strUserEmailAddress, value?.Trim());
                // Logged-in state follows the raw value, so a blank or whitespace-only address
                // counts as logged out. Setting the address also ends any in-progress login state
                // and refreshes the logged-in text.
                IsUserLogged = !string.IsNullOrWhiteSpace(value);

                IsLoggingInProgress = false;
                LoggedInText = GetLoggedInText();
            }
        }
        public bool IsLoggingInProgress
        {
            get => m_bIsLoggingInProgress;
            set => SetProperty(ref m_bIsLoggingInProgress, value);
        }
        public bool IsUserLogged
        {
            get => m_bIsUserLogged;
            set => SetProperty(ref m_bIsUserLogged, value);
        }
        public bool IsEditMode
        {
            get => m_bIsEditMode;
            set => SetProperty(ref m_bIsEditMode, value);
        }
        public string Header
        {
            get => m_strHeader;
            set => SetProperty(ref m_strHeader, value);
        }
        public string LoggedInText
        {
            get => m_strLoggedInText;
            set => SetProperty(ref m_strLoggedInText, value);
        }
        public string RegistrationTypeUrl
        {
            get => m_strRegistrationTypeUrl;
            set => SetProperty(ref m_strRegistrationTypeUrl, value);
        }
        #endregion Properties

        #region Overridables

        public override bool OnPageLeaving()
        {
            try
            {
                if (!base.OnPageLeaving())
                {
                    return false;
                }

                var configuration = Configuration as ConnectionConfigurationOffice365Model;
                if (configuration == null)
                {
                    return false;
                }

                // Manual registration skips every login check and leaves the saved secret and
                // e-mail address untouched.
                if (m_bIsManuallyRegistered)
                {
                    return true;
                }

                // Leaving is refused silently while a login is still running.
                if (m_bIsLoggingInProgress)
                {
                    return false;
                }

                // In automatic mode any client secret saved earlier is cleared. This happens
                // before the login check, so the secret is cleared even when leaving then fails.
                configuration.Current.WithClientSecret = false;
                configuration.Current.ClientSecret = string.Empty;

                ThrowIfUserNotLogged();

                configuration.Current.UserEmailAddress = UserEmailAddress;                

                return true;
            }
            catch (UserInputValidationException ex)
            {
                // Validation failures show as a warning and keep the user on the page; any other
                // error shows the exception dialog.
                ServiceMessageBox.ShowWarning(ex.Message);
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
            return false;
        }
        #endregion Overridables

        #region Implementation

        private string GetHeader()
        {
            var strProductName = ApplicationInfo.Name;
            var strSide = m_bSource ? "source" : "target";
            return string.Format(Resources.IDS_CONNECTION_WIZARD_PAGE_REGISTRATION_TYPE_HEADER, strProductName, strSide);
        }
        private string GetLoggedInText()
        {
            return string.Format(Resources.IDS_CONNECTION_WIZARD_PAGE_REGISTRATION_TYPE_LOGGED_IN_TEXT, UserEmailAddress);
        }
        private void ThrowIfUserNotLogged()
        {
            if (m_bIsUserLogged)
            {
                return;
            }
            
            if (m_bIsEditMode)
            {
                throw new UserInputValidationException($"You are editing a connection that was previously configured by using admin account '{UserEmailAddress}'. To continue, you need to log in to Office 365 with the same or different admin account.");
            }

            throw new UserInputValidationException("You need to log in to your Office 365 tenant before you can continue.");
        }
        private async void OnCommandAzureLogin()
        {
            try
            {
                IsLoggingInProgress = true;

                var configuration = Configuration as ConnectionConfigurationOffice365Model;
                if (configuration == null)
                {
                    return;
                }

                // Signs in against the public cloud here, which Authenticate maps to
                // CloudInstance.Global.
                var token = await Authenticate(CloudType.Public);

                // The address is set first because its setter clears IsLoggingInProgress; when
                // OnUserLoggedAutoMode moves the wizard on, OnPageLeaving does not stop at its
                // in-progress check. Tenant and token are stored before the event is raised, so
                // they are in the model when the wizard moves on.
                UserEmailAddress = token.AccountName;
                configuration.Current.TenantId = token.TenantId;                
                configuration.OAuthToken = token;

                OnUserLoggedAutoMode?.Invoke();
            }
            catch (MsalClientException ex) when (ex.ErrorCode.IndexOf(MsalError.AuthenticationCanceledError, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                //user canceled, ignore
            }
            catch (MsalServiceException ex) when (ex.ErrorCode.IndexOf("access_denied", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                //user canceled, ignore
            }
            catch (Exception ex)
            {
                // A cancelled sign-in, reported as an MSAL cancel error code or an access_denied
                // service error, is ignored by the filters above; any other error is shown to the
                // user here.
                ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
            finally
            {
                // Runs on every path, including the early return when the configuration is not an
                // Office 365 model.
                IsLoggingInProgress = false;
            }
        }
        private async Task<OAuthToken> Authenticate(CloudType cloud)
        {
            // Any cloud other than CloudType.US, including Public, maps to the global instance.
            var enCloud = CloudInstance.Global;
            if (cloud == CloudType.US)
            {
                enCloud = CloudInstance.US;
            }

            // CancellationToken.None is passed, so the wizard cannot cancel a running login from
            // here.
            return await m_serviceExchange
                .GetTokensProviderForAppRegistration(enCloud)
                .AcquireTokenAsync(CancellationToken.None);
        }
        #endregion Implementation

        #region Events

        /// <summary>
        /// Raised only after a successful automatic login, once the account, tenant and token are
        /// stored; the Office 365 connection dialog uses it to run its Next command.
        /// </summary>
        public event Action OnUserLoggedAutoMode;
        #endregion Events

        #region Data members

        private readonly IMigrationExchangeService m_serviceExchange;
        private string m_strUserEmailAddress = string.Empty;
        private bool m_bIsLoggingInProgress;
        private bool m_bIsUserLogged;
        private bool m_bIsEditMode;
        private bool m_bIsManuallyRegistered;
        private bool m_bSource;
        private string m_strHeader;
        private string m_strLoggedInText;
        private string m_strRegistrationTypeUrl;
        #endregion Data members
    }
}
