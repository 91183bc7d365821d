/*
 * Wizard page for choosing an Office 365 source connection and building the lists of mailboxes to
 * include in and exclude from a job. The connection combo box shows only Office365Connection
 * entries from the shared source connections; the add and manage dialogs can extend or replace
 * that list. Include and exclude commands fill Inclusions and Exclusions with all-users,
 * public-folder, user and archive search entries. Changing the selected connection drops the user
 * and archive entries. Leaving the page requires a connection, offers all users when nothing is
 * included, clears assignments when the source connection changes, and stores the connection and
 * search settings in the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using C2Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.ViewModels.Dialogs;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    /// <summary>
    /// Office 365 variant of the source mailboxes page; the combo box, the inclusion and exclusion
    /// lists and the services come from the base page.
    /// </summary>
    class PageOffice365SourceMailboxesViewModel : PageSourceMailboxesViewModel
    {
        #region Fields

        /// <summary>
        /// Passed on to the connection wizard and the manage-connections dialog.
        /// </summary>
        private C2ExchangeMigration.Common.Certificates.ICertificateStore m_certificateStore;

        #endregion

        #region Constructor

        public PageOffice365SourceMailboxesViewModel(MigrationJobConfigurationExchangeModel configuration,
                                                     bool bIsConnectionEditable,
                                                     IMigrationExchangeService serviceExchange,
                                                     Services.IServiceConnections serviceConnections,
                                                     Services.IServiceMigrationJobs serviceMigrationJobs,
                                                     IDialogService serviceDialogs,
                                                     IMessageBoxService serviceMessageBox,
                                                     C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore)
            :base(configuration, bIsConnectionEditable, serviceExchange, serviceConnections, serviceMigrationJobs, serviceDialogs, serviceMessageBox)
        {
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_certificateStore = certificateStore;

            // Filled before the stored source connection is selected below, so that connection is
            // already in the list when it is selected.
            ReloadComboBoxConnections();

            ConnectionsComboBox.CommandAddNewConnection     = new RelayCommand(OnCommandAddConnection);
            ConnectionsComboBox.CommandManageConnections    = new RelayCommand(OnCommandManageConnections);

            // A new job has no source connection yet and starts with nothing selected.
            if (configuration.SourceConnection != null)
            {
                ConnectionsComboBox.SelectConnection(configuration.SourceConnection.ID);
            }

            // Subscribed only after the preselection, so any change event raised by it cannot
            // reach OnSelectedConnectionChanged and strip user entries.
            ConnectionsComboBox.SelectedItemChanged += OnSelectedConnectionChanged;

            CommandIncludeAllUsers      = new RelayCommand(OnCommandIncludeAllUsers);
            CommandIncludePublicFolders = new RelayCommand(OnCommandIncludePublicFolders);
            CommandIncludeUsers         = new RelayCommand(OnCommandIncludeUsers);
            CommandExcludeUsers         = new RelayCommand(OnCommandExcludeUsers);

            // All three texts use the primary-mailboxes wording.
            HeaderText                  = string.Format(Properties.Resources.IDS_JOB_SOURCE_MAILBOXES_HEADER_O365,
                                                        Properties.Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);

            InclusionListHeader         = string.Format(Properties.Resources.IDS_JOB_SOURCE_LIST_INCLUSION_HEADER_O365,
                                                        Properties.Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);

            ExclusionListHeader         = string.Format(Properties.Resources.IDS_JOB_SOURCE_LIST_EXCLUSION_HEADER_O365,
                                                        Properties.Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
        }

        #endregion

        #region Properties

        public RelayCommand CommandIncludeAllUsers { get; private set; }

        public RelayCommand CommandIncludePublicFolders { get; private set; }

        public RelayCommand CommandIncludeUsers { get; private set; }

        public RelayCommand CommandExcludeUsers { get; private set; }

        public string   HeaderText { get; private set; }

        public string   InclusionListHeader { get; private set; }

        public string   ExclusionListHeader { get; private set; }

        #endregion

        #region Members

        public override bool OnPageLeaving()
        {
            // Without a selected connection the page never closes; Yes opens the add-connection
            // wizard, and any answer stays on this page.
            if (ConnectionsComboBox.SelectedItem == null)
            {
                if (MessageBoxResult.Yes == ServiceMessageBox.ShowWarning(string.Format(Properties.Resources.IDS_JOB_WIZARD_NO_SOURCE_SERVER_SELECTED, "Office 365"), MessageBoxButton.YesNoCancel))
                {
                    OnCommandAddConnection();
                }

                return false;
            }

            // An empty inclusion list prompts to include all users. On Yes the entry is added and
            // false returned, so the user sees the updated list and needs a second Next to leave;
            // No continues with the empty list.
            if  (   (!Inclusions.Any())
                &&  (MessageBoxResult.Yes == ServiceMessageBox.ShowQuestion(Properties.Resources.IDS_QUESTION_CONDITION_APPLY_ALL_USERS_O365, MessageBoxButton.YesNo))    )
            {
                CommandIncludeAllUsers.Execute(null);

                return false;
            }

            ComboBoxItemConnectionModel connection = ConnectionsComboBox.SelectedItem as ComboBoxItemConnectionModel;

            bool bReloadAssignments = false;

            // The comparison runs only when a target connection is set. Example: stored source ID
            // A and selected B give true and an emptied assignment list; selecting A again keeps
            // the assignments.
            if (Configuration.TargetConnection != null)
            {
                bReloadAssignments = Configuration.SourceConnection.ID != connection.ConnectionID;
            }

            if (bReloadAssignments)
            {
                Configuration.MigrationAssignments.Clear();
            }

            // The combo item carries only an ID; the matching Connection is looked up in the
            // service's source list, and FirstOrDefault yields null if none matches.
            Configuration.SourceConnection = ServiceConnections.SourceConnections.FirstOrDefault((x) => { return x.ID == connection.ConnectionID; });

            (Configuration as MigrationJobConfigurationExchangeModel).MailboxesSearchSettings = new MailboxesSearchSettings(Inclusions.Select((element) => { return element.Value; }),
                                                                                                                            Exclusions.Select((element) => { return element.Value; }));

            return base.OnPageLeaving();
        }

        /// <summary>
        /// Opens the wizard on a new Office365Connection. Unless the dialog returns false, the
        /// result is registered with the service and added to the combo box. Errors are shown in a
        /// message box instead of propagating.
        /// </summary>
        private void    OnCommandAddConnection()
        {
            try
            {
                DlgOffice365ConnectionWizardViewModel dlg = new DlgOffice365ConnectionWizardViewModel(new Office365Connection(),
                                                                                                      m_serviceExchange,
                                                                                                      ServiceDialogs,
                                                                                                      ServiceMessageBox,
                                                                                                      m_certificateStore);

                if (ServiceDialogs.ShowDialog(dlg) == false)
                {
                    return;
                }

                ServiceConnections.RegisterSourceConnection(dlg.ServerConnection);

                ConnectionsComboBox.AddItem(new ComboBoxItemConnectionModel(dlg.ServerConnection));
            }
            catch (Exception exc)
            {
                ServiceMessageBox.Show(exc, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void    OnCommandManageConnections()
        {
            try
            {
                // The dialog receives every source connection, not only Office 365 ones.
                DlgManageSourceConnectionsViewModel dlg = new DlgManageSourceConnectionsViewModel(ServiceConnections.SourceConnections,
                                                                                                  m_serviceExchange,
                                                                                                  ServiceDialogs as Services.IDialogServiceEx,
                                                                                                  ServiceMigrationJobs,
                                                                                                  m_certificateStore,
                                                                                                  false);

                if (ServiceDialogs.ShowDialog(dlg) == false)
                {
                    return;
                }

                IEnumerable<Connection> connections = dlg.Connections.Select((element) => { return element.Data; });

                // The dialog's edited list replaces the service's source connections, then the
                // combo box is rebuilt from it, keeping only Office 365 entries.
                ServiceConnections.ReloadSourceConnections(connections);

                ReloadComboBoxConnections();

                if (dlg.SelectedConnection == null)
                {
                    return;
                }

                // Connections of other kinds are not in this combo box, so only an Office 365
                // selection is applied.
                if (dlg.SelectedConnection.Data is Office365Connection)
                {
                    SelectConnection(dlg.SelectedConnection.Data.ID);
                }
            }
            catch (Exception exc)
            {
                ServiceMessageBox.Show(exc, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Only Office365Connection instances from the shared source list are shown; other
        /// connection kinds stay out of this page's combo box.
        /// </summary>
        private void    ReloadComboBoxConnections()
        {
            List<C2ExchangeMigration.Common.Settings.Connections.Connection>    Connections = new List<Connection>();
            Connections.AddRange(ServiceConnections.SourceConnections.OfType<C2ExchangeMigration.Common.Settings.Connections.Office365Connection>());

            ConnectionsComboBox.ReloadConnections(Connections);
        }

        private void    OnCommandIncludeAllUsers()
        {
            try
            {
                // Every entry except public folders is removed, so the all-users entry replaces
                // individual user and archive entries while a public-folder entry survives.
                // Example: user A, archive B and public folders become public folders plus all
                // users.
                Inclusions.RemoveAll((element) => {   return !(element.Value is MailboxSearchPublicFolders);  });

                Inclusions.AddUnique(new MailboxFilterListItemModel(new MailboxSearchAllUsersOffice365()));
            }
            catch (Exception exc)
            {
                ServiceMessageBox.Show(exc, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void    OnCommandIncludePublicFolders()
        {
            try
            {
                // Added alongside whatever is already included; no entry is removed.
                Inclusions.AddUnique(new MailboxFilterListItemModel(new MailboxSearchPublicFolders()));
            }
            catch (Exception exc)
            {
                ServiceMessageBox.Show(exc, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void    OnCommandIncludeUsers()
        {
            try
            {
                ComboBoxItemConnectionModel selection = ConnectionsComboBox.SelectedItem as ComboBoxItemConnectionModel;

                // The picker needs a connection, so nothing opens until one is selected.
                if (selection == null)
                {
                    ServiceMessageBox.ShowWarning("First you need to select a source server connection in the Source server drop-down list.");

                    return;
                }

                Connection connection = ServiceConnections.SourceConnections.FirstOrDefault((element) => { return element.ID == selection.ConnectionID; });

                string  strDescription = string.Format(Properties.Resources.IDS_O365_USER_PICKER_DESCRIPTION_INCLUDED,
                                                        Properties.Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);

                // The last argument is true only when MigrationType has the archive flag without
                // the primary flag, that is, an archive-only job. In this document,
                // PageSourceTypeViewModel.OnPageLeaving is the code that sets MigrationType.
                DlgOffice365UsersPickerViewModel dlg = new DlgOffice365UsersPickerViewModel(connection as Office365Connection,
                                                                                             m_serviceExchange,
                                                                                             ServiceDialogs,
                                                                                             ServiceMessageBox,
                                                                                             strDescription,
                                                                                             Configuration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes) && !Configuration.MigrationType.HasFlag(MigrationType.PrimaryMailboxes));
                if (ServiceDialogs.ShowDialog(dlg) == false)
                {
                    return;
                }

                // Explicit users replace an all-users entry; public-folder and earlier user
                // entries stay.
                Inclusions.RemoveAll((element) => { return element.Value is MailboxSearchAllUsersOffice365; });

                // Primary mailboxes become user search entries and archives become archive search
                // entries; picked items of any other type are dropped. Example: two mailboxes and
                // one archive add three entries.
                Inclusions.AddUnique(dlg.Mailboxes.OfType<MigrationSourceMailboxExchange>().Select((mailbox) => {   return new MailboxFilterListItemModel(new MailboxSearchUserOffice365(mailbox));   }));
                Inclusions.AddUnique(dlg.Mailboxes.OfType<MigrationSourceMailboxArchive>().Select((mailbox)  => {   return new MailboxFilterListItemModel(new MailboxSearchArchiveOffice365(mailbox));   }));
            }
            catch (Exception exc)
            {
                ServiceMessageBox.Show(exc, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void    OnCommandExcludeUsers()
        {
            try
            {
                ComboBoxItemConnectionModel selection = ConnectionsComboBox.SelectedItem as ComboBoxItemConnectionModel;

                if (selection == null)
                {
                    ServiceMessageBox.ShowWarning("First you need to select a source server connection in the Source server drop-down list.");

                    return;
                }

                Connection connection = ServiceConnections.SourceConnections.FirstOrDefault((element) => { return element.ID == selection.ConnectionID; });

                string  strDescription = string.Format(Properties.Resources.IDS_O365_USER_PICKER_DESCRIPTION_EXCLUDED,
                                                        Properties.Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);

                DlgOffice365UsersPickerViewModel dlg = new DlgOffice365UsersPickerViewModel(connection as Office365Connection,
                                                                                             m_serviceExchange,
                                                                                             ServiceDialogs,
                                                                                             ServiceMessageBox,
                                                                                             strDescription,
                                                                                             Configuration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes) && !Configuration.MigrationType.HasFlag(MigrationType.PrimaryMailboxes));
                if (ServiceDialogs.ShowDialog(dlg) == false)
                {
                    return;
                }

                // Exclusions only grow here; unlike the include command, nothing is removed first.
                Exclusions.AddUnique(dlg.Mailboxes.OfType<MigrationSourceMailboxExchange>().Select((mailbox) => {   return new MailboxFilterListItemModel(new MailboxSearchUserOffice365(mailbox));   }));
                Exclusions.AddUnique(dlg.Mailboxes.OfType<MigrationSourceMailboxArchive>().Select((mailbox)  => {   return new MailboxFilterListItemModel(new MailboxSearchArchiveOffice365(mailbox));   }));
            }
            catch (Exception exc)
            {
                ServiceMessageBox.Show(exc, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// User and archive entries were picked through the previous connection, so they are
        /// removed from both lists; all-users and public-folder entries are kept.
        /// </summary>
        private void    OnSelectedConnectionChanged(ComboBoxItemModel item)
        {
            Inclusions.RemoveAll((element) => { return element.Value is MailboxSearchUserOffice365; });
            Inclusions.RemoveAll((element) => { return element.Value is MailboxSearchArchiveOffice365; });

            Exclusions.RemoveAll((element) => { return element.Value is MailboxSearchUserOffice365; });
            Exclusions.RemoveAll((element) => { return element.Value is MailboxSearchArchiveOffice365; });
        }

        #endregion
    }
}
