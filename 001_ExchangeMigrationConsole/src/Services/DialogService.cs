/*
 * Opens a modal dialog for a view model by looking up the handler registered for its type. The
 * constructor fills an ordered list of type/handler pairs, and ShowDialog calls the first pair
 * whose type is assignable from the view model's runtime type. Most entries share one generic
 * handler that builds a WPF window, binds the view model as its DataContext and shows it modally
 * over the current window. Two special handlers instead show a Windows Forms directory picker or
 * file dialog and copy the user's choice back into the view model. The returned bool? is the
 * dialog outcome, or null when no registered type matches.
 */
using C2Common.Extensions;
using C2WinUI.CommonDialogs;

using C2ExchangeMigration.Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Csv;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using System;
using System.DirectoryServices;
using System.Linq;
using System.Windows;

namespace ExchangeMigration.Console.Services {
    internal class DialogService : IDialogServiceEx {
        /// <summary>
        /// Each of these three getters builds a new service instance on every access, so callers
        /// never share state through them.
        /// </summary>
        public C2Wpf.Common.Mvvm.IMessageBoxService MessageBoxService { get { return new MessageBoxService(); } }
        public IPickerService PickerService { get { return new PickerService(); } }
        public IReportDialogService ReportDialogService { get { return new ReportDialogService(); } }

        /// <summary>
        /// Registration order matters here: lookup takes the first entry whose type fits, so a base
        /// type added earlier hides any derived type added after it, and a repeated type's later
        /// entry is never reached.
        /// </summary>
        private System.Collections.Generic.List<Pair<Type, Func<ViewModelBase, bool?>>> m_handlers = new System.Collections.Generic.List<Pair<Type, Func<ViewModelBase, bool?>>>();

        /// <summary>
        /// Runs every registration in order; all entries exist before the first ShowDialog call,
        /// and no other method in this class adds to the list.
        /// </summary>
        public DialogService()
        {
            // Several view-model types map to the same window class, for example both job wizard
            // view models open DlgJobWizard, and the window reads whichever one it receives as
            // DataContext.
            this.RegisterCommonViewModelHandler<DlgWizardMigrationJobExchangeViewModel, Views.Wizards.Jobs.DlgJobWizard>();
            this.RegisterCommonViewModelHandler<DlgWizardMigrationJobImapViewModel, Views.Wizards.Jobs.DlgJobWizard>();

            this.RegisterCommonViewModelHandler<DlgSourceExchangeConnectionWizardViewModel, Views.Wizards.Connections.DlgConnectionWizard>();
            this.RegisterCommonViewModelHandler<DlgTargetExchangeConnectionWizardViewModel, Views.Wizards.Connections.DlgConnectionWizard>();
            this.RegisterCommonViewModelHandler<DlgOffice365ConnectionWizardViewModel, Views.Wizards.Connections.DlgConnectionWizard>();
            this.RegisterCommonViewModelHandler<DlgImapConnectionWizardViewModel, Views.Wizards.Connections.DlgConnectionWizard>();

            this.RegisterCommonViewModelHandler<DlgManageSourceConnectionsViewModel, Views.DlgManageSourceConnections>();
            this.RegisterCommonViewModelHandler<DlgManageTargetConnectionsViewModel, Views.DlgManageTargetConnections>();
            this.RegisterCommonViewModelHandler<DlgExchangeServerPickerViewModel, Views.DlgExchangeServerPicker>();
            this.RegisterCommonViewModelHandler<DlgTargetMailboxAddressEditorViewModel, Views.MailboxMatching.DlgTargetMailboxAddressEditor>();
            this.RegisterCommonViewModelHandler<DlgOffice365UsersPickerViewModel, Views.DlgOffice365UsersPicker>();

            this.RegisterCommonViewModelHandler<DlgPromptMissingRolesViewModel, Views.Wizards.Connections.DlgPromptMissingRoles>();
            this.RegisterCommonViewModelHandler<DlgManageRoleCredentialsViewModel, Views.Wizards.Connections.DlgManageRoleCredentials>();
            this.RegisterCommonViewModelHandler<DlgOperationRefreshEmailAddressesViewModel, Views.DlgOperationRefreshEmailAddresses>();
            this.RegisterCommonViewModelHandler<DlgLicenseInfoViewModelEx, Views.DlgLicenseInfoEx>();
            this.RegisterCommonViewModelHandler<EVVEREL.Licensing.PublicClient.UI.ViewModels.DlgLicenseEnterKeyViewModel, Views.DlgLicenseEnterKeyEx>();
            this.RegisterCommonViewModelHandler<DlgLicenseExpiredViewModel, Views.DlgLicenseExpired>();
            this.RegisterCommonViewModelHandler<DlgFixCapiMessageViewModel, Views.DlgFixCapiMessage>();
            this.RegisterCommonViewModelHandler<DlgLogFilePickerViewModel, Views.DlgLogFilePicker>();
            this.RegisterCommonViewModelHandler<DlgMailboxReportViewModel, Reports.DlgMailboxReport>();
            this.RegisterCommonViewModelHandler<ItemDetailViewModel, Reports.DlgItemDetail>();
            this.RegisterCommonViewModelHandler<CsvAlreadyMatchedUsersViewModel, Csv.DlgCsvAlreadyMatchedUsersLoader>();
            this.RegisterCommonViewModelHandler<CsvExchangeMailboxesLoaderViewModel, Csv.DlgCsvExchangeMailboxesLoader>();
            this.RegisterCommonViewModelHandler<CsvImapUsersLoaderViewModel, Csv.DlgCsvImapUsersLoader>();
            this.RegisterCommonViewModelHandler<CsvOtherDelimiterViewModel, Csv.DlgCsvCustomDelimiter>();

            this.RegisterCommonViewModelHandler<DlgAboutBoxViewModel, DlgAboutBox>();

            this.RegisterCommonViewModelHandler<ViewModels.Dialogs.DlgEmailAdressesEditorViewModel, Views.DlgEmailAdressesEditor>();
            this.RegisterCommonViewModelHandler<DlgAlertDetailsViewModel, Views.DlgAlertDetails>();
            this.RegisterCommonViewModelHandler<DlgAlertsSettingsViewModel, Views.DlgAlertsSettings>();
            this.RegisterCommonViewModelHandler<DlgNewMigrationJobSourceServerViewModel, Views.DlgNewMigrationJobSourceServer>();
            this.RegisterCommonViewModelHandler<PredefinedOptionsViewModel, Automatch.DlgPredefinedOptions>();
            this.RegisterCommonViewModelHandler<DlgConfigurationDetailsViewModel, Views.Wizards.Connections.DlgConfigurationDetails>();
            this.RegisterCommonViewModelHandler<DlgAutomatchOptionsViewModel, Views.MailboxMatching.DlgAutomatchOptions>();
            this.RegisterCommonViewModelHandler<AutomatchPatternEditorViewModel, Automatch.DlgPatternEditor>();

            this.RegisterCommonViewModelHandler<DlgUserPrincipalNameFormatViewModel, Views.MailboxMatching.DlgUserPrincipalNameFormat>();
            this.RegisterCommonViewModelHandler<DlgNewUserEmailFormatViewModel, Views.MailboxMatching.DlgNewUserEmailFormat>();
            this.RegisterCommonViewModelHandler<DlgNewUserDisplayNameFormatViewModel, Views.MailboxMatching.DlgNewUserDisplayNameFormat>();

            this.RegisterCommonViewModelHandler<PlaceholdersBuilderSmtpViewModel, Automatch.DlgSmtpEmailFormat>();
            this.RegisterCommonViewModelHandler<PlaceholdersBuilderDisplayNameViewModel, Views.MailboxMatching.DlgDisplayNameFormat>();

            this.RegisterCommonViewModelHandler<DlgPasswordEditorViewModel, DlgPasswordEditor>();
            this.RegisterCommonViewModelHandler<DlgListMessageBoxViewModel, DlgListMessageBox>();
            this.RegisterCommonViewModelHandler<DlgPromptWindowViewModel, Views.DlgPromptWindow>();

            this.RegisterCommonViewModelHandler<DlgMailboxMatchingEditorViewModel, Views.MailboxMatching.DlgMailboxMatchingEditor>();
            this.RegisterCommonViewModelHandler<DlgMailboxCreationSettingsViewModel, Views.MailboxMatching.DlgMailboxCreationSettings>();
            this.RegisterCommonViewModelHandler<DlgMailboxDatabasePickerViewModel, Views.DlgMailboxDatabasePicker>();
            this.RegisterCommonViewModelHandler<DlgTargetUserPickerViewModel, Views.MailboxMatching.DlgTargetUserPicker>();
            this.RegisterCommonViewModelHandler<DlgAutomatchPatternOptionsViewModel, Views.MailboxMatching.DlgAutomatchPatternOptions>();
            this.RegisterCommonViewModelHandler<DlgOperationProgressSimpleViewModel, Views.DlgOperationProgressSimple>();
            this.RegisterCommonViewModelHandler<DlgMailboxAutomatchingProcessViewModel, Views.MailboxMatching.DlgMailboxAutomatchingProcess>();
            this.RegisterCommonViewModelHandler<DlgAutomatchDetailsViewModel, Views.MailboxMatching.DlgAutomatchDetails>();
            this.RegisterCommonViewModelHandler<DlgNewUserEditorViewModel, Views.MailboxMatching.DlgNewUserEditor>();
            this.RegisterCommonViewModelHandler<DlgExistingUserEditorViewModel, Views.MailboxMatching.DlgExistingUserEditor>();
            this.RegisterCommonViewModelHandler<DlgTargetMatchingVerificationViewModel, Views.MailboxMatching.DlgTargetMatchingVerification>();
            this.RegisterCommonViewModelHandler<DlgMailboxPriorityViewModel, Views.DlgMailboxPriority>();
            this.RegisterCommonViewModelHandler<DlgReportOptionsViewModel, Views.DlgReportOptions>();
            this.RegisterCommonViewModelHandler<DlgReportSchedulerViewModel, Views.DlgReportScheduler>();
            this.RegisterCommonViewModelHandler<DlgTemplateMessageBoxViewModel, Views.DlgTemplateMessageBox>();
            this.RegisterCommonViewModelHandler<DlgColumnSettingsViewModel, Views.DlgColumnSettings>();
            this.RegisterCommonViewModelHandler<DlgListResetFailuresViewModel, Views.DlgListResetFailures>();
            this.RegisterCommonViewModelHandler<DlgOperationProgressResetViewModel, Views.DlgOperationProgressReset>();
            this.RegisterCommonViewModelHandler<DlgCertificateImporterViewModel, Views.DlgCertificateImporter>();

            this.RegisterCommonViewModelHandler<ViewModels.Wizards.Connections.DlgCheckApplicationImpersonationForUserViewModel, ExchangeMigration.Console.Views.Wizards.Connections.DlgCheckApplicationImpersonationForUser>();

            // These two are added last, so they are reached only when no earlier entry's type is
            // assignable from the view model's type.
            this.RegisterViewModelHandler<DlgAdUserPickerViewModel>(OnShowDlgAdUserPicker);
            this.RegisterViewModelHandler<OpenFileDialogViewModel>(OnShowOpenFileDialog);
        }

        /// <inheritdoc />
        public bool? ShowDialog(ViewModelBase vm) {
            // Matching uses IsAssignableFrom, so a view model whose class derives from a
            // registered type also matches that entry; a null vm throws here, because GetType is
            // called on it.
            Pair<Type, Func<ViewModelBase, bool?>> pairHandler = this.m_handlers.FirstOrDefault(pair=>pair.Left.IsAssignableFrom(vm.GetType()));
            // Yields null when no pair matched, and otherwise whatever the chosen handler returns.
            return pairHandler?.Right(vm);
        }

        //Type record for every model window association
        //We go from top to bottom and stop as soon as we find an IsAssignableFrom(model.GetType()) test
        private void RegisterCommonViewModelHandler<_ViewModel, _Window>()
            where _ViewModel : ViewModelBase
            where _Window : Window, new() {
            // The delegate is closed over the window type, so the shared handler knows which
            // window to construct; the new() constraint is what lets it call new _Window().
            this.m_handlers.Add(new Pair<Type, Func<ViewModelBase, bool?>>(typeof(_ViewModel), new Func<ViewModelBase, bool?>(this.CommonViewModelHandler<_Window>)));
        }

        /// <summary>
        /// Stores a caller-supplied handler as is; that handler must check the view model's type
        /// itself, as both special handlers below do.
        /// </summary>
        private void RegisterViewModelHandler<_ViewModel>(Func<ViewModelBase, bool?> handler) {
            this.m_handlers.Add(new Pair<Type, Func<ViewModelBase, bool?>>(typeof(_ViewModel), handler));
        }

        #region View Handlers

        // This happens very often and it's difficult to write individual handlers for every individual viewmodel.
        // If, in the future, there is an incompatibility then we can simply add a specific handler
        private bool? CommonViewModelHandler<_Window>(ViewModelBase model)
            where _Window : Window, new() {
            // The owner is picked from the application's open windows by IsActive, with the main
            // window passed as the alternative, so the new dialog is tied to the window the user
            // is working in.
            Window currentWindow = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault(element => element.IsActive, () => System.Windows.Application.Current.MainWindow);

            // A fresh window is created on every call, so no view state survives between two
            // showings of the same dialog.
            _Window w = new _Window();
            w.DataContext = model;
            w.Owner = currentWindow;

            // Window.ShowDialog blocks until the window closes and returns its DialogResult, which
            // goes straight back to the ShowDialog caller.
            return w.ShowDialog();
        }
        #endregion

        #region Special Handlers

        /// <summary>
        /// Returns null when the view model is not a DlgAdUserPickerViewModel, false when the user
        /// cancels or selects nothing, and true after the picked object's details are written into
        /// the view model.
        /// </summary>
        private bool? OnShowDlgAdUserPicker(ViewModelBase vm) {
            DlgAdUserPickerViewModel vmActual = vm as DlgAdUserPickerViewModel;
            if (vmActual == null)
                return null;

            CADObjectPicker picker = new CADObjectPicker(true);
            // Any result other than OK, including a plain close of the picker, counts as a cancel
            // and leaves the view model untouched.
            if (System.Windows.Forms.DialogResult.OK != picker.ShowDialog())
                return false;

            // Only the first selected object is used; any further selections are ignored.
            CADObjectPickerSelection selection = picker.Result.FirstOrDefault();
            if (selection == null)
                return false;

            // The path and UPN are written before the proxy addresses are read, so they are set
            // even when no primary SMTP entry exists.
            vmActual.ActiveDirectoryPath = selection.AdsPath;
            vmActual.UserPrincipalName = selection.UPN;

            // The prefix test is case-sensitive, so only the primary entry (upper-case prefix)
            // matches, wherever it sits in the list. For example, with "smtp:a@x" listed before
            // "SMTP:b@x", "b@x" is used.
            string proxyAddress = selection.DirectoryEntry.GetValuesOrDefault<string>("proxyAddresses").FirstOrDefault(element => element.StartsWith("SMTP:", StringComparison.Ordinal));
            // With no upper-case SMTP entry, PrimarySmtpAddress keeps whatever value it had before
            // this call.
            if (!string.IsNullOrEmpty(proxyAddress)) {
                // Cuts off exactly the prefix length, so the stored address has no scheme part.
                vmActual.PrimarySmtpAddress = proxyAddress.Substring("SMTP:".Length);
            }

            return true;
        }

        /// <summary>
        /// Returns null for a view model of the wrong type, false on cancel, and true once the
        /// chosen path has been copied into the view model.
        /// </summary>
        private bool? OnShowOpenFileDialog(ViewModelBase vm) {
            OpenFileDialogViewModel vmOpenFileDialog = vm as OpenFileDialogViewModel;
            if (vmOpenFileDialog == null)
                return null;

            // The using block disposes the Windows Forms dialog on every exit path, including the
            // early return on cancel.
            using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog()) {
                // Filter and default extension come straight from the view model, so their format
                // is the one the Windows Forms dialog expects.
                dlg.Filter = vmOpenFileDialog.Filter;
                dlg.DefaultExt = vmOpenFileDialog.DefaultExtension;

                // On cancel, FileName in the view model is left as it was.
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
                    return false;
                }

                // The path is copied while the dialog still exists, before the using block
                // disposes it.
                vmOpenFileDialog.FileName = dlg.FileName;
            }

            return true;
        }
        #endregion
    }
}
