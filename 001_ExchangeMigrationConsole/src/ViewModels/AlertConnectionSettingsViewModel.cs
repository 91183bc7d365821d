/*
 * Backs an alert-email settings panel: it holds the To/Cc/Bcc recipient text and the chosen target
 * EWS connection, and turns them back into a MigrationReportSendingSettings through GetSettings.
 * The constructor seeds the fields from the saved AlertsReportingConfiguration, flattening each
 * recipient list into one "; "-joined string, and picks the saved connection by ID or else the
 * first one. The add and manage commands open connection dialogs, push their results into
 * IServiceConnections and refresh the local Connections list. When the selection changes and all
 * three recipient fields are empty, the handler fills To with the connection's UserPrincipalName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using C2Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.Reporting;
using C2ExchangeMigration.Common.Certificates;

using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;

namespace ExchangeMigration.Console.ViewModels
{
    internal class AlertConnectionSettingsViewModel
        : ViewModelBase
    {
        #region Private members
        /// <summary>
        /// Services are kept for the dialogs: the exchange service and certificate store are passed
        /// to every connection dialog this class opens.
        /// </summary>
        private readonly IMigrationExchangeService m_serviceExchange;
        private IServiceConnections m_serviceConnections;
        private IDialogServiceEx m_serviceDialogs;

        private EwsConnection m_connectionSelected;
        private readonly ICertificateStore m_certificateStore;

        private string m_strFieldTo = string.Empty;
        private string m_strFieldCc = string.Empty;
        private string m_strFieldBcc = string.Empty;
        #endregion

        #region Public properties

        /// <summary>
        /// The setter drops null, so once a connection is selected it can be replaced but never
        /// cleared through this property.
        /// </summary>
        public EwsConnection SelectedConnection
        {
            get => m_connectionSelected;
            set
            {
                if (value == null)
                    return;

                SetProperty(ref m_connectionSelected, value, nameof(SelectedConnection));
            }
        }

        public string FieldTo
        {
            get { return (m_strFieldTo); }
            set { SetProperty(ref m_strFieldTo, value, nameof(FieldTo)); }
        }

        public string FieldCc
        {
            get { return (m_strFieldCc); }
            set { SetProperty(ref m_strFieldCc, value, nameof(FieldCc)); }
        }

        public string FieldBcc
        {
            get { return (m_strFieldBcc); }
            set { SetProperty(ref m_strFieldBcc, value, nameof(FieldBcc)); }
        }

        public ObservableList<EwsConnection> Connections { get; private set; }

        public RelayCommand CommandAddConnection { get; private set; }
        public RelayCommand CommandManageConnection { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Only serviceExchange and certificateStore are checked for null; serviceConnections and
        /// filterSettings are read directly further down.
        /// </summary>
        public AlertConnectionSettingsViewModel(IMigrationExchangeService serviceExchange,
            IServiceConnections serviceConnections, IDialogServiceEx serviceDialogs,
            AlertsReportingConfiguration filterSettings, ICertificateStore certificateStore)
        {
            Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            this.m_serviceExchange = serviceExchange;
            this.m_certificateStore = certificateStore;
            this.m_serviceConnections = serviceConnections;
            this.m_serviceDialogs = serviceDialogs;

            // The backing fields are written directly here, not through the setters, and the
            // PropertyChanged handler is hooked only at the end, so none of this setup runs the
            // auto-fill logic.
            m_strFieldTo = string.Join("; ", filterSettings.SendingSettings.ToRecipients);
            m_strFieldCc = string.Join("; ", filterSettings.SendingSettings.CcRecipients);
            m_strFieldBcc = string.Join("; ", filterSettings.SendingSettings.BccRecipients);

            Connections = new ObservableList<EwsConnection>(serviceConnections.TargetConnections);
            if (filterSettings.SendingSettings.ServerConnection != null)
            {
                // Matches the saved connection by ID against the current target list; if that
                // connection no longer exists the result is null and the fallback below takes
                // over.
                m_connectionSelected = Connections.FirstOrDefault(c => c.ID == filterSettings.SendingSettings.ServerConnection.ID);
            }
            if (m_connectionSelected == null)
            {
                m_connectionSelected = Connections.FirstOrDefault();
            }

            // A new configuration with no To recipients defaults To to the selected connection's
            // UserPrincipalName; Cc and Bcc are left as loaded.
            if (string.IsNullOrEmpty(m_strFieldTo) && m_connectionSelected != null)
            {
                m_strFieldTo = m_connectionSelected.UserPrincipalName;
            }

            CommandAddConnection = new RelayCommand(OnCommandAddConnection);
            CommandManageConnection = new RelayCommand(OnCommandManageConnection);
            PropertyChanged += OnPropertyChanged;
        }
        #endregion

        #region Public API
        /// <summary>
        /// Builds a new settings object on each call, so the result does not share lists with this
        /// view model.
        /// </summary>
        public MigrationReportSendingSettings GetSettings()
        {
            MigrationReportSendingSettings retVal = new MigrationReportSendingSettings();
            retVal.ToRecipients.AddRange(FieldTo.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()));
            retVal.CcRecipients.AddRange(FieldCc.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()));
            retVal.BccRecipients.AddRange(FieldBcc.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()));
            retVal.ServerConnection = SelectedConnection;

            return (retVal);
        }
        #endregion

        #region ICommand event handlers
        /// <summary>
        /// Lets the user edit the whole target connection list in a dialog; a result of false
        /// leaves everything untouched.
        /// </summary>
        private void OnCommandManageConnection()
        {
            try
            {
                DlgManageTargetConnectionsViewModel dialog = new DlgManageTargetConnectionsViewModel(
                    m_serviceConnections.TargetConnections, m_serviceExchange,
                    m_serviceDialogs, m_serviceDialogs.MessageBoxService,
                    m_certificateStore
                );
                if (m_serviceDialogs.ShowDialog(dialog) == false)
                {
                    return;
                }

                // The dialog's items are unwrapped from their Data property back into
                // EwsConnection objects before the reload.
                ReloadConnections(dialog.Connections.Select(x => x.Data as EwsConnection));
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown to the user rather than thrown out of the
                // command.
                CLogFile.Instance.LogException(ex);
                m_serviceDialogs.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_CONNECTION_MANAGE);
            }
        }

        private void OnCommandAddConnection()
        {
            try
            {
                DlgTargetExchangeConnectionWizardViewModel dialogViewModel = new DlgTargetExchangeConnectionWizardViewModel(
                    EwsConnection.CreateDefault(), m_serviceExchange,
                    m_serviceDialogs, m_serviceDialogs.MessageBoxService,
                    m_certificateStore
                );

                if (m_serviceDialogs.ShowDialog(dialogViewModel) == false)
                {
                    return;
                }

                // Stops without changes unless the wizard produced an EwsConnection.
                if (!(dialogViewModel.ServerConnection is EwsConnection newConnection))
                    return;

                // The connection is registered with the shared service before it is added locally,
                // so both lists hold it before the selection moves to it.
                m_serviceConnections.RegisterTargetConnection(newConnection);

                Connections.Add(newConnection);
                // Going through the property rather than the field lets the selection-change
                // handler run, which may fill the To field from the new connection.
                SelectedConnection = newConnection;
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_serviceDialogs.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_CONNECTION_ADD_TARGET);
            }
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// Handles only changes to SelectedConnection, and fills To only when To, Cc and Bcc are
        /// all empty, so recipients the user has typed are never overwritten.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (!e.PropertyName.Equals(nameof(SelectedConnection), StringComparison.OrdinalIgnoreCase)) return;
                if (m_connectionSelected == null) return;
                if (!string.IsNullOrEmpty(m_strFieldTo) ||
                    !string.IsNullOrEmpty(m_strFieldCc) ||
                    !string.IsNullOrEmpty(m_strFieldBcc))
                {
                    return;
                }

                FieldTo = m_connectionSelected.UserPrincipalName;
            }
            catch { }
        }

        /// <summary>
        /// Replaces both the service's target connections and the bound list, then tries to keep
        /// the previous selection by ID.
        /// </summary>
        private void ReloadConnections(IEnumerable<EwsConnection> connections)
        {
            m_serviceConnections.ReloadTargetConnections(connections);

            Connections.Clear();
            Connections.AddRange(connections);

            //Restore selection
            var connectionID = Guid.Empty;
            // With no prior selection the ID stays Guid.Empty, the lookup is then expected to find
            // nothing, and the first connection is chosen.
            if (m_connectionSelected != null)
            {
                connectionID = m_connectionSelected.ID;
            }

            var targetConnection = Connections.FirstOrDefault(c => c.ID == connectionID);
            if (targetConnection == null)
            {
                targetConnection = Connections.FirstOrDefault();
            }

            // If the new list is empty, targetConnection is null, the setter ignores it, and the
            // old connection stays selected.
            SelectedConnection = targetConnection;
        }
        #endregion
    }
}
