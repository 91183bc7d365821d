using System;

namespace C2ExchangeMigration.Common.Configuration
{
    /// <summary>
    /// Links to help pages, knowledge base articles and product pages, loaded from the help
    /// configuration file (see C2WinUI.CHelpConfigLoader). A link missing from the file is null.
    /// </summary>
    [Serializable]
    public class HelpConfig
    {
        /// <summary>
        /// Each property is a plain settable string with no default, so a link absent from the file
        /// stays null. Callers must check before opening it. Under [Serializable] the
        /// compiler-named backing fields are what gets stored. Renaming a property therefore also
        /// renames its stored field, and data written before the rename no longer maps onto it.
        /// </summary>
        public string UrlChangeMailboxMsgBox { get; set; }
        /// <summary>
        /// Format string: {0} is the program version, {1} is "1" for a retail licence, else "0".
        /// </summary>
        public string UrlCheckForUpdate { get; set; }
        /// <summary>
        /// Names are used as they stand, spelling included. Renaming one changes the field name
        /// that serialized data refers to.
        /// </summary>
        public string UrlCompanyPage { get; set; }
        public string UrlContactSupport { get; set; }
        public string UrlCreateMailboxSettingsLearnMore { get; set; }
        public string UrlEwsRequestSizeLimit { get; set; }
        public string UrlHelp { get; set; }
        public string UrlHelpAutomatachEmailFormat { get; set; }
        public string UrlHelpAutomatachNameFormat { get; set; }
        public string UrlHelpAutomatchPattern { get; set; }
        public string UrlHelpAutomatching { get; set; }
        public string UrlHelpConditionsException { get; set; }
        public string UrlHelpConfigurationEwsAdministratorCredentials { get; set; }
        public string UrlHelpConfigurationEwsAdministratorCredentialsNoDomain { get; set; }
        public string UrlHelpImapConfigurationFailed { get; set; }
        public string UrlHelpImapSourceSettings { get; set; }
        public string UrlHelpImapThrottling { get; set; }
        public string UrlHelpJobImapSource { get; set; }
        public string UrlHelpJobWizardFolderFilter { get; set; }
        public string UrlHelpJobWizardTimeFilter { get; set; }
        public string UrlHelpLoadMailboxFromCSV { get; set; }
        public string UrlHelpManageConnections { get; set; }
        public string UrlHelpManageSourceConnections { get; set; }
        public string UrlHelpProgramSettings { get; set; }
        public string UrlHelpScheduler { get; set; }
        public string UrlHelpServerConnectionFailedMismatch { get; set; }
        public string UrlHelpStepTargetMailboxes { get; set; }
        public string UrlHelpTargetMailbox { get; set; }
        public string UrlHelpTargetPublicFolders { get; set; }
        public string UrlHelpTargetWizardAdminAccountHosted { get; set; }
        public string UrlHelpTargetWizardAdminAccountOnPremises { get; set; }
        public string UrlHelpTargetWizardCheckList { get; set; }
        public string UrlHelpTargetWizardServerConnectionWithIP { get; set; }
        public string UrlHelpTargetWizardServerLocation { get; set; }
        public string UrlHelpTargetWizardServerType { get; set; }
        public string UrlHelpTestRightsHostedExchange { get; set; }
        public string UrlHelpTestRightsOnPremises { get; set; }
        public string UrlHelpUsersBrowserHostedExchange { get; set; }
        public string UrlKBGrantPermissionsPublicFoldersECP { get; set; }
        public string UrlLicensingDialogMoreInfo { get; set; }
        public string UrlLogMoreInfo { get; set; }
        public string UrlMailboxReport { get; set; }
        public string UrlManualActivationHelp { get; set; }
        public string UrlMigrationChecklist { get; set; }
        public string UrlOffice365PasswordPolicies { get; set; }
        public string UrlProductPage { get; set; }
        public string UrlPurchase { get; set; }
        public string UrlResetMailboxMsgBox { get; set; }
        public string UrlSendFeedback { get; set; }
        public string UrlTargetImpersonationCheckMoreInfo { get; set; }
        public string UrlTargetImpersonationCheckWarningMoreInfo { get; set; }
        public string UrlTargetPowerShellMoreInfo { get; set; }
        public string UrlTargetPowerShellWarningMoreInfo { get; set; }
        public string UrlTargetServerConnectivityMoreInfo { get; set; }
        public string UrlThrottlingPolicy { get; set; }
    }
}
