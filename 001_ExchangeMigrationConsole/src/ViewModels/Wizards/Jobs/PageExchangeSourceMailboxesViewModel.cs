/*
 * Drives the wizard page where a migration job picks its on-premises Exchange source connection
 * and the inclusion and exclusion filters that select mailboxes. The constructor fills the
 * connection combo box and restores the configuration's saved connection. Only after that does it
 * subscribe to selection changes, which reset both lists to the all-users and public-folders
 * defaults. Insert and edit commands lead to one editor per filter kind (user, group, email
 * address, organizational unit), and each editor swaps the edited item for new filters and drops
 * any all-users condition. OnPageLeaving checks the page, then writes the filters and the chosen
 * connection back into the configuration.
 */
using C2Common;
using C2Common.AD;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Dialogs;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Ldap;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Certificates;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    class PageExchangeSourceMailboxesViewModel : PageSourceMailboxesViewModel
    {
        #region Members

        /// <summary>
        /// Used only to pass on to the manage-connections dialog.
        /// </summary>
        private C2ExchangeMigration.Common.Certificates.ICertificateStore m_certificateStore;

        /// <summary>
        /// The same configuration given to the base class, kept with its Exchange type; its
        /// UseNoDomain value, with null taken as false, is passed to both connection dialogs.
        /// </summary>
        private MigrationJobConfigurationExchangeModel m_configuration;

        #endregion

        #region Properties

        /// <summary>
        /// Replaces every inclusion except public folders with a single all-users condition. It
        /// also runs on connection change and when the user accepts the all-users question on
        /// leaving the page.
        /// </summary>
        public RelayCommand CommandInsertAllUsers { get; private set; }

        public RelayCommand CommandInsertPublicFolders { get; private set; }

        /// <summary>
        /// For this command and the next three, the bool parameter chooses the list: true adds to
        /// Inclusions, false to Exclusions. The editor gets a null item, so nothing is being edited
        /// and it only inserts.
        /// </summary>
        public RelayCommand<bool> CommandInsertActiveDirectoryUsers { get; private set; }

        public RelayCommand<bool> CommandInsertActiveDirectoryGroups { get; private set; }

        public RelayCommand<bool> CommandInsertEmailAddresses { get; private set; }

        public RelayCommand<bool> CommandInsertOrganizationalUnit { get; private set; }

        /// <summary>
        /// The parameter is the list's current selection; the command is enabled only for exactly
        /// one editable filter, as decided by OnCanExecuteCommandEdit.
        /// </summary>
        public RelayCommand<IEnumerable<object>> CommandEditInclusions { get; private set; }

        public RelayCommand<IEnumerable<object>> CommandEditExclusions { get; private set; }

        public string HeaderText { get; private set; }

        public string InclusionListHeader { get; private set; }

        public string ExclusionListHeader { get; private set; }

        #endregion

        #region Constructors

        public PageExchangeSourceMailboxesViewModel(
            MigrationJobConfigurationExchangeModel configuration,
            bool bIsConnectionEditable,
            IMigrationExchangeService serviceExchange,
            IServiceConnections serviceConnections,
            IServiceMigrationJobs serviceMigrationJobs,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore)
            : base(configuration, bIsConnectionEditable, serviceExchange, serviceConnections, serviceMigrationJobs, serviceDialogs, serviceMessageBox)
        {
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));
            Ensure.ParamNotNull(configuration, nameof(configuration));

            this.m_certificateStore = certificateStore;
            this.m_configuration = configuration;

            // Connections
            this.ReloadComboBoxConnections();

            this.ConnectionsComboBox.CommandAddNewConnection = new RelayCommand(this.OnCommandAddConnection);
            this.ConnectionsComboBox.CommandManageConnections = new RelayCommand(this.OnCommandManageConnections);

            // The combo box is filled before this so the saved connection's ID can be found. The
            // change handler is attached only afterwards, so restoring the saved selection does
            // not wipe the saved filters.
            if (configuration.SourceConnection != null)
            {
                this.ConnectionsComboBox.SelectConnection(configuration.SourceConnection.ID);
            }

            this.ConnectionsComboBox.SelectedItemChanged += this.OnSelectedConnectionChanged;

            // Filters

            CommandInsertAllUsers = new RelayCommand(OnCommandInsertAllUsers);
            CommandInsertPublicFolders = new RelayCommand(OnCommandInsertPublicFolders);
            CommandInsertActiveDirectoryUsers = new RelayCommand<bool>(OnCommandInsertActiveDirectoryUsers);
            CommandInsertActiveDirectoryGroups = new RelayCommand<bool>(OnCommandInsertActiveDirectoryGroups);
            CommandInsertEmailAddresses = new RelayCommand<bool>(OnCommandInsertEmailAddresses);
            CommandInsertOrganizationalUnit = new RelayCommand<bool>(OnCommandInsertOrganizationalUnit);

            // Both edit commands share one can-execute check; the insert commands are created
            // without one.
            CommandEditInclusions = new RelayCommand<IEnumerable<object>>(OnCommandEditInclusions, OnCanExecuteCommandEdit);
            CommandEditExclusions = new RelayCommand<IEnumerable<object>>(OnCommandEditExclusions, OnCanExecuteCommandEdit);

            // Texts
            HeaderText = string.Format(Resources.IDS_JOB_SOURCE_MAILBOXES_HEADER, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
            InclusionListHeader = string.Format(Resources.IDS_JOB_SOURCE_LIST_INCLUSION_HEADER, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
            ExclusionListHeader = string.Format(Resources.IDS_JOB_SOURCE_LIST_EXCLUSION_HEADER, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
        }
        #endregion

        #region page wizard methods
        /// <summary>
        /// Raised when a wizard page is leaving. Last chance to check values. If return false, the page keep current.
        /// </summary>
        /// <returns>True to continue. Otherwise, false.</returns>
        public override bool OnPageLeaving()
        {
            // Without a selected connection the page never advances: Yes opens the add-connection
            // wizard, while No and Cancel just stay on the page.
            if (this.ConnectionsComboBox.SelectedItem == null)
            {

                if (MessageBoxResult.Yes == this.ServiceMessageBox.ShowWarning(
                   string.Format(
                    Resources.IDS_JOB_WIZARD_NO_SOURCE_SERVER_SELECTED,
                    "Exchange"), MessageBoxButton.YesNoCancel))
                {
                    this.OnCommandAddConnection();
                }
                return false;
            }

            // An empty inclusion list triggers a question that names the current domain in
            // canonical form; answering No goes on with no conditions at all.
            if (!this.Inclusions.Any())
            {
                var forestRootName = C2ExchangeMigration.Common.Ldap.CurrentDomainDn.ToCanonicalName();
                if (MessageBoxResult.Yes == this.ServiceMessageBox.ShowQuestion(string.Format(Resources.IDS_QUESTION_CONDITION_APPLY_ALL_USERS, forestRootName), MessageBoxButton.YesNo))
                {
                    // Inserting the all-users condition and returning false keeps the user on the
                    // page, so Next must be pressed again with the new condition in place.
                    CommandInsertAllUsers.Execute(null);
                    return false;
                }
            }
            // Set mailbox search settings
            MailboxesSearchSettings searchSettings = new MailboxesSearchSettings();
            // A new settings object is built from the filter values, so the configuration's
            // earlier search settings are replaced, not merged.
            searchSettings.Conditions.AddRange(this.Inclusions.Select(element => element.Value));
            searchSettings.Exclusions.AddRange(this.Exclusions.Select(element => element.Value));
            MigrationJobConfigurationExchangeModel exchangeConfiguration = this.Configuration as MigrationJobConfigurationExchangeModel;
            exchangeConfiguration.MailboxesSearchSettings = searchSettings;
            // Set source connection
            var connection = this.ConnectionsComboBox.SelectedItem as ComboBoxItemConnectionModel;
            // The combo item holds only a connection ID; the connection object is looked up among
            // the service's source connections, which gives null if no ID matches.
            exchangeConfiguration.SourceConnection = this.ServiceConnections.SourceConnections.FirstOrDefault(x => x.ID == connection.ConnectionID);
            // The archive-mailbox check runs after the settings and connection are written, so
            // when it fails the page stays but the configuration already holds the new values.
            if (!this.CheckConnectionMatchArchiveMailboxes(exchangeConfiguration.MigrationType.HasFlag(MigrationType.ArchiveMailboxes), exchangeConfiguration.SourceConnection))
                return false;

            return base.OnPageLeaving();
        }
        #endregion

        #region commands
        /// <summary>
        /// Manage connections
        /// </summary>
        private void OnCommandAddConnection()
        {
            try
            {
                // shows message box if the connection is first connection and connection not Mapi
                bool bIsFirstConnection = !this.ServiceConnections.SourceConnections.Any(connection => connection is MapiConnection);
                // if wizard started from Jobs section
                bool bStartedFromJobSection = true;

                // bIsFirstConnection is true when no source connection is a MapiConnection, even
                // if connections of other kinds exist; the wizard is always told it was started
                // from the Jobs section.
                var vm = new DlgSourceExchangeConnectionWizardViewModel(
                    bIsFirstConnection,
                    bStartedFromJobSection,
                    this.m_serviceExchange,
                    this.ServiceDialogs,
                    this.ServiceMessageBox,
                    m_configuration.UseNoDomain ?? false);

                bool? result = this.ServiceDialogs.ShowDialog(vm);

                // Only an explicit false cancels; a null dialog result goes on to register the
                // connection.
                if (result == false)
                {
                    return;
                }

                // The new connection is registered with the service in every case. It joins the
                // combo box only when UseNoDomain is not true; otherwise a warning is shown and
                // the list stays as it was.
                this.ServiceConnections.RegisterSourceConnection(vm.ServerConnection);
                if (vm.ServerConnection.UseNoDomain == true)
                    this.ServiceMessageBox.ShowWarning(Resources.IDS_MSG_JOB_CANNOT_SELECT_CONNECTION_IF_JOB_IN_DOMAIN);
                else
                    this.ConnectionsComboBox.AddItem(new ComboBoxItemConnectionModel(vm.ServerConnection));
            }
            catch (Exception ex)
            {
                // Any exception from building or showing the wizard is reported in a message box
                // and does not propagate.
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandManageConnections()
        {
            try
            {
                var vm = new DlgManageSourceConnectionsViewModel(this.ServiceConnections.SourceConnections, this.m_serviceExchange, this.ServiceDialogs as IDialogServiceEx, this.ServiceMigrationJobs, m_certificateStore,
                    m_configuration.UseNoDomain ?? false);
                bool? result = this.ServiceDialogs.ShowDialog(vm);

                if (result == false)
                {
                    return;
                }

                // Reload connections after closing dialog
                var connections = vm.Connections.Select(element => element.Data);
                // The service's list is replaced by the dialog's edited list, and the combo box is
                // rebuilt from it under the same filtering as at construction.
                this.ServiceConnections.ReloadSourceConnections(connections);
                this.ReloadComboBoxConnections();

                // Nothing chosen in the dialog keeps the combo box's selection as the rebuild left
                // it.
                if (vm.SelectedConnection == null)
                    return;

                // Only a MAPI or Exchange connection chosen in the dialog becomes the page's
                // selection; a connection of any other kind is skipped without a message.
                if (IsOnPremisesConnection(vm.SelectedConnection.Data))
                {
                    if (vm.SelectedConnection.Data.UseNoDomain == true)
                        this.ServiceMessageBox.ShowWarning(Resources.IDS_MSG_JOB_CANNOT_SELECT_CONNECTION_IF_JOB_IN_DOMAIN);
                    else
                        this.SelectConnection(vm.SelectedConnection.Data.ID);
                }
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }
        private bool IsOnPremisesConnection(Connection connection)
            => connection is MapiConnection || connection is ExchangeConnection;
        

        /// <summary>
        /// Builds the combo box list with every MapiConnection first, then the ExchangeConnection
        /// entries whose UseNoDomain equals false.
        /// </summary>
        private void ReloadComboBoxConnections()
        {
            var onPremisesConnections = new List<Connection>();
            onPremisesConnections.AddRange(this.ServiceConnections.SourceConnections.OfType<MapiConnection>());
            onPremisesConnections.AddRange(this.ServiceConnections.SourceConnections.OfType<ExchangeConnection>().Where(c => c.UseNoDomain == false));

            this.ConnectionsComboBox.ReloadConnections(onPremisesConnections);
        }

        /// <summary>
        /// Mailbox conditions
        /// </summary>
        private void OnCommandInsertAllUsers()
        {
            try
            {
                // Example: inclusions [user A, public folders, OU X] become [public folders, all
                // users]. Exclusions are left unchanged.
                Inclusions.RemoveAll(element => !(element.Value is MailboxSearchPublicFolders));
                Inclusions.Add(new MailboxFilterListItemModel(new MailboxSearchAllUsers()));
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandInsertPublicFolders()
        {
            try
            {
                // Uses AddUnique, unlike the all-users insert, which clears the list first and
                // then adds.
                Inclusions.AddUnique(new MailboxFilterListItemModel(new MailboxSearchPublicFolders()));
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandInsertActiveDirectoryUsers(bool bInclusion)
        {
            try
            {
                // Chooses the list for the new filters, then calls the editor with no item to
                // replace.
                ListItemCollection<MailboxFilterListItemModel> target = bInclusion ? this.Inclusions : this.Exclusions;
                OnEditActiveDirectoryUser(target, null);
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandInsertActiveDirectoryGroups(bool bInclusion)
        {
            try
            {
                ListItemCollection<MailboxFilterListItemModel> target = bInclusion ? this.Inclusions : this.Exclusions;
                OnEditActiveDirectoryGroups(target, null);
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandInsertEmailAddresses(bool bInclusion)
        {
            try
            {
                ListItemCollection<MailboxFilterListItemModel> target = bInclusion ? this.Inclusions : this.Exclusions;
                OnEditEmailAddressFilter(target, null);
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandInsertOrganizationalUnit(bool bInclusion)
        {
            try
            {
                ListItemCollection<MailboxFilterListItemModel> target = bInclusion ? this.Inclusions : this.Exclusions;
                OnEditOrganizationalUnit(target, null);
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandEditInclusions(IEnumerable<object> objects)
        {
            try
            {
                // Only MailboxFilterListItemModel entries of the selection are passed on, and
                // EditFilters uses just the first of them.
                this.EditFilters(this.Inclusions, objects.OfType<MailboxFilterListItemModel>());
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandEditExclusions(IEnumerable<object> objects)
        {
            try
            {
                this.EditFilters(this.Exclusions, objects.OfType<MailboxFilterListItemModel>());
            }
            catch (Exception ex)
            {
                this.ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Enabled only for a selection of exactly one filter item whose value is neither all users
        /// nor public folders, since EditFilters has no editor for those kinds. Example: two
        /// selected items give false, and one OU item gives true. Any exception is traced and
        /// treated as disabled.
        /// </summary>
        private bool OnCanExecuteCommandEdit(IEnumerable<object> objects)
        {
            try
            {
                if ((objects == null) ||
                   objects.Count() != 1)
                {
                    return false;
                }

                MailboxFilterListItemModel model = objects.ElementAt(0) as MailboxFilterListItemModel;
                return (model != null) && !(model.Value is MailboxSearchAllUsers) && !(model.Value is MailboxSearchPublicFolders);
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Error in {nameof(OnCanExecuteCommandEdit)}. {ex}");
                return false;
            }
        }

        #endregion Commands

        #region methods
        /// <summary>
        /// Sends the first filter to the editor for its value's type and passes the item so the
        /// editor can replace it; a value of any other type does nothing.
        /// </summary>
        private void EditFilters(
            ListItemCollection<MailboxFilterListItemModel> target,
            IEnumerable<MailboxFilterListItemModel> filters)
        {
            if (filters == null ||
                !filters.Any())
            {
                return;
            }

            MailboxFilterListItemModel item = filters.ElementAt(0);
            MailboxSearchFilter value = filters.ElementAt(0).Value;
            if (value is MailboxSearchEmailAddress)
            {
                OnEditEmailAddressFilter(target, item);
            }
            else if (value is MailboxSearchUser)
            {
                OnEditActiveDirectoryUser(target, item);
            }
            else if (value is MailboxSearchGroup)
            {
                OnEditActiveDirectoryGroups(target, item);
            }
            else if (value is MailboxSearchOrganizationalUnit)
            {
                OnEditOrganizationalUnit(target, item);
            }
        }

        private void OnEditActiveDirectoryUser(
            ListItemCollection<MailboxFilterListItemModel> target,
            MailboxFilterListItemModel item)
        {
            // A null picker result ends the edit and leaves the list untouched.
            AdPickerResult output = (this.ServiceDialogs as IDialogServiceEx).PickerService.ShowAdPicker(true) as AdPickerResult;
            if (output == null)
            {
                return;
            }

            // Search with/without mailbox
            List<MailboxFilterListItemModel> items = new List<MailboxFilterListItemModel>();

            // Only picked users that have mailboxes become user filters; the others are listed in
            // the warning below.
            foreach (string distName in output.ItemsWithMailboxes)
            {
                items.Add(new MailboxFilterListItemModel(new MailboxSearchUser(distName)));
            }

            // Add new items to collection
            if (items.Any())
            {
                // The edited item and any all-users condition are removed only when at least one
                // picked user has a mailbox. Otherwise the list stays as it was and only the
                // warning appears.
                target.Remove(item);
                target.RemoveAll(element => element.Value is MailboxSearchAllUsers);
                target.AddUnique(items);
            }

            //Show warning for ad user that doesn't have mailbox
            if (output.ItemsWithoutMailboxes.Count < 1)
                return;

            // Caps how many names the warning lists. Example: 1 name uses the one-user text, and
            // 14 names are all listed. With 20 names the first 15 are listed and 5 more are
            // reported. Exactly 15 also takes the last branch, listing all 15 and reporting 0
            // more.
            var maxUserNoMailboxLimit = 15;
            List<string> ifNotMailboxCanonicalNamesList = new List<string>();
            foreach (var dName in output.ItemsWithoutMailboxes)
                ifNotMailboxCanonicalNamesList.Add(new C2Common.AD.CDistinguishedName(dName).ToCanonicalName());

            if (ifNotMailboxCanonicalNamesList.Count == 1)
                this.ServiceMessageBox.ShowWarning(string.Format(
                    Resources.IDS_JOB_USERS_INFO_NO_MAILBOX_ONE_USER,
                    ifNotMailboxCanonicalNamesList.FirstOrDefault()));
            else if (ifNotMailboxCanonicalNamesList.Count < maxUserNoMailboxLimit)
                this.ServiceMessageBox.ShowWarning(string.Format(Resources.IDS_JOB_USERS_INFO_NO_MAILBOX, string.Join(Environment.NewLine, ifNotMailboxCanonicalNamesList)));
            else//if more than 15
                this.ServiceMessageBox.ShowWarning(string.Format(
                    Resources.IDS_JOB_USERS_INFO_NO_MAILBOX_MORE_USERS,
                    string.Join(Environment.NewLine, ifNotMailboxCanonicalNamesList.GetRange(0, maxUserNoMailboxLimit)),
                    ifNotMailboxCanonicalNamesList.Count - maxUserNoMailboxLimit));
        }

        private void OnEditActiveDirectoryGroups(
            ListItemCollection<MailboxFilterListItemModel> target,
            MailboxFilterListItemModel item)
        {
            AdPickerResult output = (this.ServiceDialogs as IDialogServiceEx).PickerService.ShowAdPicker(false) as AdPickerResult;
            if (output == null)
            {
                return;
            }

            List<MailboxFilterListItemModel> items = new List<MailboxFilterListItemModel>();
            foreach (string distName in output.ItemsWithoutMailboxes)
            {
                items.Add(new MailboxFilterListItemModel(new MailboxSearchGroup(distName)));
            }

            // Unlike the user editor, this removes the edited item and any all-users condition
            // whenever the picker returns a result, even if it yields no groups.
            target.Remove(item);
            target.RemoveAll(element => element.Value is MailboxSearchAllUsers);
            target.AddUnique(items);
        }

        private void OnEditEmailAddressFilter(
            ListItemCollection<MailboxFilterListItemModel> target,
            MailboxFilterListItemModel item)
        {
            string addresses = string.Empty;
            // When an email-address filter is being edited, its pattern fills the dialog at the
            // start; an insert starts with an empty text.
            if (item != null && (item.Value is MailboxSearchEmailAddress))
            {
                addresses = (item.Value as MailboxSearchEmailAddress).AddressPattern;
            }

            DlgEmailAdressesEditorViewModel vm = new DlgEmailAdressesEditorViewModel(
                addresses, 
                this.ServiceDialogs, 
                this.ServiceMessageBox);
            if (this.ServiceDialogs.ShowDialog(vm) == false)
            {
                return;
            }

            // The edited item is removed once the dialog is accepted, even if the entered text
            // yields no addresses.
            target.Remove(item);
            List<MailboxFilterListItemModel> items = new List<MailboxFilterListItemModel>();
            // The text is split on semicolons, empty entries are dropped and duplicates that
            // differ only in case are merged. Example: "x;X;;y" gives two filters, x and y.
            foreach (string address in
              vm.EmailAddresses.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                MailboxSearchEmailAddress filter = new MailboxSearchEmailAddress(address);
                items.Add(new MailboxFilterListItemModel(filter));
            }

            // Any address filter replaces an all-users condition, as in the other editors.
            target.RemoveAll(element => element.Value is MailboxSearchAllUsers);
            target.AddUnique(items);
        }

        private void OnEditOrganizationalUnit(
            ListItemCollection<MailboxFilterListItemModel> target,
            MailboxFilterListItemModel item)
        {
            // A null or empty path from the container picker means nothing was chosen, and the
            // list stays untouched.
            string output = (this.ServiceDialogs as IDialogServiceEx).PickerService.ShowADContainerPicker();
            if (string.IsNullOrEmpty(output))
            {
                return;
            }

            target.Remove(item);
            target.RemoveAll(element => element.Value is MailboxSearchAllUsers);
            // Each edit adds a single OU filter, which replaces the edited item and any all-users
            // condition.
            target.AddUnique(new MailboxFilterListItemModel(new MailboxSearchOrganizationalUnit(output)));
        }

        /// <summary>
        /// Clear selected filters and insert all default filters if server connection has changed.
        /// </summary>
        /// <param name="item">Selected connection</param>
        private void OnSelectedConnectionChanged(ComboBoxItemModel item)
        {
            // Filters chosen under the previous connection are dropped from both lists, then the
            // defaults are inserted: all users first, then public folders.
            this.Inclusions.Clear();
            this.Exclusions.Clear();
            this.CommandInsertAllUsers.Execute(null);
            this.CommandInsertPublicFolders.Execute(null);
        }
        #endregion methods
    }
}
