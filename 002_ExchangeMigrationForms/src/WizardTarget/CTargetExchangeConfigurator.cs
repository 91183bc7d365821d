using System.Diagnostics.CodeAnalysis;
using C2Common;
using C2EWSUI.ConnectionWizard2;

namespace ExchangeMigration.Forms.WizardTarget
{
    using System;
    using System.Management.Automation.Runspaces;
    using System.Windows.Forms;
    using C2ExchangeMigration.Common.PowerShell;
    using C2ExchangeMigration.Common.Settings.Connections;
    using C2ExchangeMigration.Common.PowerShell.Exchange;
    using C2ExchangeMigration.Common.Settings;

    using C2EWS;
    using C2EWS.Exchange;
    using C2EWS.Exchange.Autodiscover;
    using Microsoft.Exchange.WebServices.Data;
    using C2ExchangeMigration.Common;
    using C2WinUI;
    using C2ExchangeMigration.Common.Configuration;
    using Microsoft.Exchange.WebServices.Autodiscover;
    using System.Management.Automation;
    using System.Diagnostics.Tracing;
    using System.DirectoryServices.AccountManagement;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// This class provides the functionality to configure the connection to the target
    /// Exchange server to be able to use it by the migration solution engine. 
    /// </summary>
    public class CTargetExchangeConfigurator
    {
        #region Public functions
        /// <summary>
        /// Starts the wizard from a new ExchangeConnection.
        /// </summary>
        public static EwsConnection ConfigureConnection()
        {
            return ConfigureConnection(new ExchangeConnection());
        }

        public static EwsConnection ConfigureConnection(EwsConnection connection)
        {
            Ensure.ParamNotNull(connection, "connection");

            // With dynamic, the Configure overload is picked by the runtime type. A connection
            // that matches neither overload throws a RuntimeBinderException.
            return Configure(connection as dynamic);
        }

        /// <summary>
        /// Returns null unless the dialog closes with OK. The result is converted under the
        /// original connection ID.
        /// </summary>
        private static EwsConnection Configure(ExchangeConnection connection)
        {
            using (CDlgServerConnectionWizard dlg = new CDlgServerConnectionWizardEx(new SettingsExchangeConnection(connection)))
            {
                if (DialogResult.OK != dlg.ShowDialog())
                {
                    return null;
                }

                SettingsExchangeConnection exhcange = dlg.Result as SettingsExchangeConnection;

                // This runs before Convert, so any version it sets is already on the settings when
                // they are converted.
                SetExchangeVersion(exhcange);            

                return exhcange.Convert(connection.ID);
            }
        }

        /// <summary>
        /// Tries to detect and get the Exchange server version.
        /// </summary>
        /// <param name="exConnection">Configured connection to target exchange.</param>
        private static void SetExchangeVersion(CSettingsExchangeConnection exConnection)
        {
            // On any failure ExchangeVersion stays as it was, and the wizard result is still
            // returned.
            try
            {
                Uri exServiceEp = null;

                // The endpoint comes from autodiscover using the admin's email address, or else
                // from the manual URL. An empty or malformed URL makes the Uri constructor throw,
                // which the catch below absorbs.
                if (exConnection.EwsEndpointOnPremises.UseAutodiscover)
                {
                    exServiceEp =
                        new Uri(
                            ExtensionsGetUserSettingsResponse.GetInternalEwsUrl(
                                (new CAutodiscoverLocal(ExchangeVersion.Exchange2010_SP1)).GetUserSettings(
                                    exConnection.AdminUser.Email,
                                    UserSettingName.ExternalEwsUrl)));
                }
                else
                {
                    exServiceEp = new Uri(exConnection.EwsEndpointOnPremises.ManualEwsUrl);
                }

                // Connect to the Exchange service and try to use it. 
                CExchangeService exService =
                    new CExchangeService(ExchangeVersion.Exchange2010_SP1);

                exService.Connect(exServiceEp,
                    new WebCredentials(exConnection.AdminUser.LogonName, exConnection.AdminUser.Password));

                // Use the Service Binding Requested Server Version Member
                exConnection.ExchangeVersion = exService.Service.RequestedServerVersion;
            }
            catch
            {
                // NOTE! Just do nothing if an error occured because this is a convenient functionality only.
            }
        }

        /// <summary>
        /// The Office 365 path skips version detection. It returns null when the dialog is
        /// cancelled.
        /// </summary>
        private static EwsConnection Configure(Office365Connection connection)
        {
            using (var dlg = new CDlgServerConnectionWizardEx(new SettingsExchangeConnection(connection)))
            {
                return
                    DialogResult.OK == dlg.ShowDialog()
                        ? (dlg.Result as SettingsExchangeConnection).Convert(connection.ID)
                        : null;
            }
        }

        #endregion
    }
}
