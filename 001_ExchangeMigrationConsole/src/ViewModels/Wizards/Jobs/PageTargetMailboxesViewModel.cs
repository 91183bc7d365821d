using System.Linq;
using System.Windows;
using C2Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    /// <summary>
    /// Wizard page choosing the target connection (an EWS connection) whose mailboxes the job
    /// migrates to.
    /// </summary>
    internal class PageTargetMailboxesViewModel : PageMigrationJobConfiguration
    {
        private readonly IServiceConnections m_serviceConnections;

        public ConnectionsComboBoxViewModel TargetConnectionsComboBox { get; private set; }

        /// <summary>
        /// False once the job has started; the view then keeps the chosen target.
        /// </summary>
        public bool IsConnectionEditable { get; private set; }

        /// <summary>
        /// The add and manage entries of the list run TargetConnectionsComboBox's commands, which
        /// are left to the connection dialogs to set.
        /// </summary>
        public PageTargetMailboxesViewModel(MigrationJobConfigurationModel configuration, bool bIsConnectionEditable, IMigrationExchangeService serviceExchange, IServiceConnections serviceConnections, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, ICertificateStore certificateStore)
            : base("Target mailboxes", configuration, serviceDialogs, serviceMessageBox)
        {
            Ensure.ParamNotNull(serviceConnections, nameof(serviceConnections));

            m_serviceConnections = serviceConnections;
            IsConnectionEditable = bIsConnectionEditable;

            TargetConnectionsComboBox = new ConnectionsComboBoxViewModel(serviceConnections.TargetConnections.OfType<EwsConnection>(), Resources.IDS_COMMAND_ADD_NEW_TARGET_CONNECTION, Resources.IDS_COMMAND_MANAGE_TARGET_CONNECTION);
            if (configuration.TargetConnection != null)
            {
                TargetConnectionsComboBox.SelectConnection(configuration.TargetConnection.ID);
            }
        }

        /// <summary>
        /// Without a target the page stays; Yes runs the add entry's command.
        /// </summary>
        public override bool OnPageLeaving()
        {
            ComboBoxItemConnectionModel selected = TargetConnectionsComboBox.SelectedItem as ComboBoxItemConnectionModel;
            if (selected == null)
            {
                if (MessageBoxResult.Yes == ServiceMessageBox.ShowWarning(string.Format(Resources.IDS_JOB_WIZARD_NO_TARGET_SERVER_SELECTED, "Exchange"), MessageBoxButton.YesNoCancel))
                {
                    TargetConnectionsComboBox.CommandAddNewConnection?.Execute(null);
                }

                return false;
            }

            Configuration.TargetConnection = m_serviceConnections.TargetConnections.FirstOrDefault(connection => connection.ID == selected.ConnectionID);
            return base.OnPageLeaving();
        }
    }
}
