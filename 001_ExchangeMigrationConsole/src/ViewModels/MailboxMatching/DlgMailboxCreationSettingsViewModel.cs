/*
 * Backs the dialog that edits how new mailboxes are created: the e-mail, display-name and
 * user-principal-name formats, the mailbox database, the initial password and which Active
 * Directory attributes to include. The constructor splits a MailboxCreationSettings into separate
 * fields that the view binds to. The commands open sub-dialogs or links and replace those fields
 * with the results. GetSettings folds the fields back into a new MailboxCreationSettings built
 * from the working instance. OnCommandOk lets the dialog finish only when an e-mail format exists
 * and the password is not blank.
 */
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Common;
using C2Common.Crypt;
using C2Common.Patterns;
using C2WinUI;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgMailboxCreationSettingsViewModel : DialogViewModel
    {
        private readonly IMigrationExchangeService m_exchangeService;
        private IDialogServiceEx m_serviceDialog;
        /// <summary>
        /// Working instance built from the constructor's settings. It supplies the first-name,
        /// last-name and display-name availability flags to the format sub-dialogs, and GetSettings
        /// starts from it. The edited values live in the fields below, not in it.
        /// </summary>
        private MailboxCreationSettings m_settings;
        /// <summary>
        /// Each format field is replaced with a new placeholder built from a sub-dialog's result
        /// when that dialog is confirmed. A cancelled sub-dialog leaves the field pointing at the
        /// same object.
        /// </summary>
        private PlaceholderEmail m_formatEmail;
        private PlaceholderDisplayName m_formatDisplayName;
        private string m_strMailboxDatabase;
        private EwsConnection m_connectionTarget;
        /// <summary>
        /// Held as plain text for binding; it is wrapped in an EncryptedString again only in
        /// GetSettings.
        /// </summary>
        private string m_strPassword = string.Empty;

        public RelayCommand CommandEditEmailAddressFormat { get; private set; }
        public RelayCommand CommandEditDisplayNameFormat { get; private set; }
        public RelayCommand CommandChooseDatabase { get; private set; }
        public RelayCommand CommandOpenOffice365Policy { get; private set; }
        public RelayCommand CommandOpenLearnMoreWebsite { get; private set; }
        public RelayCommand<IEnumerable> CommandToggleAttributes { get; private set; }



        private PlaceholderEmail m_formatUserPrincipalName;
        public RelayCommand CommandEditUPNFormat { get; private set; }

        public string MailboxDatabase
        {
            // Empty text reads as null, so null and "" both mean no database is set. The setter
            // applies the same rule, so the backing field holds only null or a non-empty name.
            get { if (string.IsNullOrEmpty(m_strMailboxDatabase)) return null; else return m_strMailboxDatabase; }
            set
            {
                if (string.IsNullOrEmpty(value)) value = null;
                SetProperty(ref m_strMailboxDatabase, value);
            }
        }

        public string EmailFormat
        {
            // The displayed text comes from Format.ToString(). It refreshes only when the matching
            // edit command raises the notification for this property.
            get { return m_formatEmail.Format.ToString(); }
        }

        public string DisplayNameFormat
        {
            get { return m_formatDisplayName.Format.ToString(); }
        }

        public string UserPrincipalNameFormat
        {
            get { return m_formatUserPrincipalName.Format.ToString(); }
        }

        public string Password
        {
            get { return m_strPassword; }
            set
            {
                SetProperty(ref m_strPassword, value);
            }
        }

        /// <summary>
        /// Built once in the constructor. GetSettings writes each entry's IsChecked back only when
        /// CanCopyActiveDirectoryAttributes is true.
        /// </summary>
        public List<AttributeCheckListItemModel> ActiveDirectoryAttributes { get; private set; }

        public bool CanCopyActiveDirectoryAttributes { get; private set; }



        public DlgMailboxCreationSettingsViewModel(IDialogServiceEx dialogService, MailboxCreationSettings settings, EwsConnection connectionTarget, IMigrationExchangeService exchangeService, bool bCanEditAttributes)
            : base(dialogService, dialogService.MessageBoxService)
        {
            m_serviceDialog = dialogService;
            // Later edits are based on this instance built from settings. The Active Directory
            // list below, however, is read from the passed settings directly.
            m_settings = new MailboxCreationSettings(settings);
            m_connectionTarget = connectionTarget;
            m_exchangeService = exchangeService;

            m_strMailboxDatabase = m_settings.MailboxDatabase;
            m_formatEmail = new PlaceholderEmail(m_settings.EmailFormat.Format);
            m_formatDisplayName = new PlaceholderDisplayName(m_settings.DisplayNameFormat.Format);
            m_formatUserPrincipalName = new PlaceholderEmail(m_settings.UserPrincipalNameFormat.Format);
            // The stored EncryptedString is turned into text with ToString for the password box.
            m_strPassword = m_settings.Password.ToString();

            CommandEditEmailAddressFormat = new RelayCommand(OnCommandEditEmailAddressFormat);
            CommandEditDisplayNameFormat = new RelayCommand(OnCommandEditDisplayNameFormat);
            CommandChooseDatabase = new RelayCommand(OnCommandChooseDatabase);
            CommandOpenOffice365Policy = new RelayCommand(OnCommandOpenOffice365Policy);
            CommandOpenLearnMoreWebsite = new RelayCommand(OnCommandOpenLearnMoreWebsite);
            CommandEditUPNFormat = new RelayCommand(OnCommandEditUPNFormat);
            CommandToggleAttributes = new RelayCommand<IEnumerable>(OnCommandToggleAttributes);

            ActiveDirectoryAttributes = CreateActiveDirectoryAttributes(settings.ActiveDirectoryAttributes);
            CanCopyActiveDirectoryAttributes = bCanEditAttributes;
        }

        public MailboxCreationSettings GetSettings()
        {
            // Starting from a new instance built from m_settings carries over every option this
            // dialog does not edit. The edited fields then overwrite their counterparts.
            var settings = new MailboxCreationSettings(m_settings);
            settings.EmailFormat = m_formatEmail;
            settings.DisplayNameFormat = m_formatDisplayName;
            settings.MailboxDatabase = m_strMailboxDatabase;
            settings.Password = new EncryptedString(Password);
            settings.UserPrincipalNameFormat = m_formatUserPrincipalName;
            // The attribute collection is always cleared. When attributes can't be edited, the
            // result holds an empty collection rather than the incoming entries.
            settings.ActiveDirectoryAttributes.Clear();

            if (CanCopyActiveDirectoryAttributes)
            {
                foreach (var attribute in ActiveDirectoryAttributes)
                    settings.ActiveDirectoryAttributes.Add(new ActiveDirectoryAttributeSetting(attribute.Attribute, attribute.IsChecked));
            }

            return settings;
        }

        private void OnCommandChooseDatabase()
        {
            try
            {
                // The connection goes through an as-cast, so a target that is not an
                // ExchangeConnection reaches the picker as null. The current database name is
                // passed along.
                using (var viewModel = new DlgMailboxDatabasePickerViewModel(m_serviceDialog, m_exchangeService, m_connectionTarget as ExchangeConnection, MailboxDatabase))
                {
                    if (m_serviceDialog.ShowDialog(viewModel) == false) return;

                    // The manual choice is stored first and then overwritten with null when
                    // automatic selection is chosen. The stored value is therefore null whenever
                    // automatic selection was picked.
                    MailboxDatabase = viewModel.SelectedDatabaseManually;
                    if (viewModel.SelectDatabaseAutomatically) MailboxDatabase = null;
                }
            }
            catch (Exception ex) { MessageBoxService.ShowError(ex.Message); }
        }

        private void OnCommandEditEmailAddressFormat()
        {
            try
            {
                var model = new DlgNewUserEmailFormatViewModel(m_serviceDialog, m_formatEmail)
                {
                    IsFirstNameAvailable = m_settings.IsFirstNameAvailable,
                    IsLastNameAvailable = m_settings.IsLastNameAvailable,
                    IsAnyTextAvailable = false // Not allowed
                };
                // Cancelling returns before any field changes.
                if (m_serviceDialog.ShowDialog(model) == false) return;

                m_formatEmail = new PlaceholderEmail(model.PlaceholderComplex.Format);
                // In Office 365 mode the user principal name format is replaced with the same
                // format as the new e-mail address. This discards a UPN format edited separately
                // before.
                if (ApplicationInfo.IsOffice365) m_formatUserPrincipalName= new PlaceholderEmail(model.PlaceholderComplex.Format);

                OnPropertyChanged(nameof(EmailFormat));
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex, "CreateMailboxOptionsViewModel");
                MessageBoxService.ShowError(ex.Message);
            }
        }

        private void OnCommandEditDisplayNameFormat()
        {
            try
            {
                var model = new DlgNewUserDisplayNameFormatViewModel(m_serviceDialog, m_formatDisplayName)
                {
                    IsFirstNameAvailable = m_settings.IsFirstNameAvailable,
                    IsLastNameAvailable = m_settings.IsLastNameAvailable,
                    IsDisplayNameAvailable = m_settings.IsDisplayNameAvailable
                };
                if (m_serviceDialog.ShowDialog(model) == false) return;

                m_formatDisplayName = new PlaceholderDisplayName(model.PlaceholderComplex.Format);

                OnPropertyChanged(nameof(DisplayNameFormat));
            }
            catch (Exception ex) { MessageBoxService.ShowError(ex.Message); }
        }

        private void OnCommandEditUPNFormat()
        {
            try
            {
                var model = new DlgUserPrincipalNameFormatViewModel(m_serviceDialog, m_formatUserPrincipalName)
                {
                    IsFirstNameAvailable = m_settings.IsFirstNameAvailable,
                    IsLastNameAvailable = m_settings.IsLastNameAvailable,
                    IsAnyTextAvailable = false 
                };
                if (m_serviceDialog.ShowDialog(model) == false) return;

                m_formatUserPrincipalName = new PlaceholderEmail(model.PlaceholderComplex.Format);

                OnPropertyChanged(nameof(UserPrincipalNameFormat));
            }
            catch (Exception ex){ MessageBoxService.ShowError(ex.Message); }
        }

        

        private void OnCommandOpenLearnMoreWebsite()
        {
            // Failures here are only logged, while the other handlers in this class show an error
            // box.
            try { HyperlinkNavigator.Open(CHelpConfigLoader<HelpConfig>.Load().UrlCreateMailboxSettingsLearnMore); }
            catch (Exception ex) { CLogFile.Instance.LogException(ex); }
        }

        protected override void OnCommandOk()
        {
            try
            {
                // The checks run in order. A missing or empty e-mail format returns with no
                // message, and the dialog stays open. A blank or whitespace-only password then
                // shows a warning. Only when both checks pass is the base OK handling reached.
                if (m_formatEmail == null || !m_formatEmail.Format.Any()) return;
                if (string.IsNullOrWhiteSpace(Password))
                {
                    MessageBoxService.ShowWarning(Resources.IDS_WARNING_CREATE_USER_PASSWORD_EMPTY);
                    return;
                }

                base.OnCommandOk();
            }
            catch (Exception ex) { CLogFile.Instance.LogException(ex, "AutomatchReportViewModel"); MessageBoxService.ShowError(ex.Message); }
        }

        private void OnCommandOpenOffice365Policy()
        {
            try
            {
                HyperlinkNavigator.Open(CHelpConfigLoader<HelpConfig>.Load().UrlOffice365PasswordPolicies);
            }
            catch (Exception ex) { MessageBoxService.ShowError(ex.Message); }
        }

        private void OnCommandToggleAttributes(IEnumerable elements)
        {
            try
            {
                // Only CheckListItemModel entries count, and each is set to the opposite of the
                // first one's state. For example, [checked, unchecked, checked] becomes all
                // unchecked, and a second toggle checks them all. A null argument or any other
                // failure is caught and ignored.
                var items = elements.OfType<CheckListItemModel>().ToArray();
                if (!items.Any()) return;

                bool bCheck = items.First().IsChecked;
                foreach (var item in items) item.IsChecked = !bCheck;
            }
            catch (Exception) { }
        }

        private List<AttributeCheckListItemModel> CreateActiveDirectoryAttributes(ActiveDirectoryAttributeSettingsCollection settings)
        {
            var attributes = new List<AttributeCheckListItemModel>();
            // Ten attributes are common to both modes, and every entry starts checked. Outside
            // Office 365 four more are added, giving 14 entries. Office 365 adds only CountryCode,
            // giving 11 entries. Both country variants share the label Country/Region.
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.OfficePhone, true, "Telephone Number"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.City, true, "City"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.Department, true, "Department"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.Fax, true, "Fax Number"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.MobilePhone, true, "Mobile Number"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.Office, true, "Office Location"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.PostalCode, true, "ZIP/Postal Code"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.State, true, "State/Province"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.StreetAddress, true, "Street Address"));
            attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.Title, true, "Title"));

            if (!ApplicationInfo.IsOffice365)
            {
                attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.Country, true, "Country/Region"));
                attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.Company, true, "Company"));
                attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.Homephone, true, "Home Phone"));
                attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.Pager, true, "Pager Number"));
            }
            else attributes.Add(new AttributeCheckListItemModel(ActiveDirectoryAttribute.CountryCode, true, "Country/Region"));

            // Ordinal, case-insensitive sorting by label fixes the display order. For example,
            // outside Office 365 the list begins City, Company, Country/Region, Department.
            attributes.Sort((AttributeCheckListItemModel a, AttributeCheckListItemModel b) => StringComparer.OrdinalIgnoreCase.Compare(a.Text, b.Text));

            // With no saved settings, every attribute stays checked.
            if (settings == null) return attributes;

            foreach (var setting in settings)
            {
                // A saved entry changes only an attribute present in this list, and a later
                // duplicate overrides an earlier one. For example, a saved Country entry has no
                // effect in Office 365 mode, where the list holds CountryCode instead.
                var matchingAttribute = attributes.FirstOrDefault(item => item.Attribute == setting.Attribute);
                if (matchingAttribute != null) matchingAttribute.IsChecked = setting.Include;
            }

            return attributes;
        }
    }
}
