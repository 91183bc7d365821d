/*
 * Holds the help and product web addresses the console opens, as static string properties filled
 * once by the static constructor. Some values are composed from a product path segment, a version
 * segment and a query value held in local variables. Others are copied from a HelpConfig loaded
 * through CHelpConfigLoader. Callers only read the properties: setters are private, and three
 * properties are get-only, so only the constructor can assign them. If loading or any assignment
 * throws, the exception is swallowed and every property not yet assigned stays null, so readers
 * must cope with null.
 */
using System;
using C2ExchangeMigration.Common.Configuration;
using C2WinUI;

namespace ExchangeMigration.Console.Common
{
    public static class Urls
    {
        /// <summary>
        /// These three share one guide page. The service-account and server-connection entries jump
        /// to sections of it, and the protocol entry opens the page without a section fragment.
        /// </summary>
        public static string HelpConfigurationMapiServiceAccount { get; private set; }
        public static string HelpConfigurationServerConnection { get; private set; }
        public static string HelpConfigurationServerProtocol { get; private set; }

        /// <summary>
        /// Set to the same composed value as HelpConfigurationEwsSourceSummary, so both lead to
        /// identical help.
        /// </summary>
        public static string HelpConfigurationMapiSummary { get; private set; }

        public static string HelpConfigurationMapiServiceFailed { get; private set; }

        public static string HelpConfigurationMapiServerConnectionFailed { get; private set; }

        public static string HelpConfigurationMapiAdminGroupMembershipConfirmationFailed { get; private set; }

        /// <summary>
        /// The source entry is built on productName, while the target entry uses a fixed product
        /// segment in its path, so changing productName moves only the source link.
        /// </summary>
        public static string HelpConfigurationEwsSourceServerConnection { get; private set; }
        public static string HelpConfigurationEwsTargetServerConnection { get; private set; }

        /// <summary>
        /// Both are copied from the loaded HelpConfig rather than composed, so their values depend
        /// entirely on that configuration.
        /// </summary>
        public static string HelpConfigurationEwsSourceAdministratorCredentials { get; private set; }
        public static string HelpConfigurationEwsSourceAdministratorCredentialsNoDomain { get; private set; }

        /// <summary>
        /// The target credentials entry is a composed guide address. The PowerShell entry is a
        /// knowledge-base address that carries only the query value, with no product or version
        /// segment.
        /// </summary>
        public static string HelpConfigurationEwsTargetAdministratorCredentials { get; private set; }
        public static string HelpConfigurationPowerShellBasicAuthentication { get; private set; }

        /// <summary>
        /// The two source summaries differ only in their section fragment. The two target summaries
        /// use fixed product segments instead of productName.
        /// </summary>
        public static string HelpConfigurationEwsSourceSummary { get; private set; }
        public static string HelpConfigurationEwsSourceNoDomainSummary { get; private set; }
        public static string HelpConfigurationEwsTargetSummary { get; private set; }
        public static string HelpConfigurationOffice365TargetSummary { get; private set; }

        /// <summary>
        /// The general failure link is composed, while the mismatch link is read from HelpConfig.
        /// </summary>
        public static string HelpConfigurationEwsServerConnectionFailed { get; private set; }
        public static string HelpConfigurationEwsServerConnectionFailedMismatch { get; private set; }

        /// <summary>
        /// The source entry is built on productName and the target entry on a fixed product
        /// segment; both jump to a section with the same fragment on their own pages.
        /// </summary>
        public static string HelpConfigurationSourceOffice365Cloud { get; private set; }
        public static string HelpConfigurationTargetOffice365Cloud { get; private set; }

        /// <summary>
        /// HelpConfigurationSourceOffice365Credentials and HelpConfigurationOffice365SourceSummary
        /// receive the same composed values as HelpConfigurationOffice365Credentials and
        /// HelpConfigurationOffice365Summary.
        /// </summary>
        public static string HelpConfigurationSourceOffice365Credentials { get; private set; }
        public static string HelpConfigurationOffice365SourceSummary { get; private set; }

        /// <summary>
        /// The no-source-domain variant links to a section of the on-premises page rather than to
        /// the management roles page.
        /// </summary>
        public static string HelpConfigurationManagementRoles { get; private set; }
        public static string HelpConfigurationManagementRolesNoSourceDomain { get; private set; }

        /// <summary>
        /// Connection, throttling and failure links come from HelpConfig; only
        /// HelpConfigurationImapServerConnectionGoogle and HelpConfigurationImapSummary are
        /// composed.
        /// </summary>
        public static string HelpConfigurationImapServerConnection { get; private set; }
        public static string HelpConfigurationImapServerConnectionGoogle { get; private set; }
        public static string HelpConfigurationImapServerThrottling { get; private set; }
        public static string HelpConfigurationImapSummary { get; private set; }
        public static string HelpConfigurationImapServerFailed { get; private set; }

        public static string HelpManageSourceConnections { get; private set; }
        public static string HelpManageTargetConnections { get; private set; }

        /// <summary>
        /// HelpMigrationJobExchangeFolderTypes and HelpMigrationJobImapFolderTypes receive the same
        /// HelpConfig value, UrlHelpJobWizardFolderFilter. HelpMigrationJobArchiveTroubleshooting
        /// is a fixed literal.
        /// </summary>
        public static string HelpMigrationJobExchangeSourceTypes { get; private set; }
        public static string HelpMigrationJobArchiveTroubleshooting { get; private set; }
        public static string HelpMigrationJobExchangeSourceMailboxes { get; private set; }
        public static string HelpMigrationJobExchangeFolderTypes { get; private set; }

        public static string HelpMigrationJobImapSourceMailboxes { get; private set; }
        public static string HelpMigrationJobImapFolderTypes { get; private set; }

        /// <summary>
        /// HelpMigrationJobMailboxMatching and HelpMigrationJobAutomatching are both set from
        /// UrlHelpAutomatching. The NotEwsDontMatchArchiveMailboxes entry is composed with neither
        /// the version segment nor the query value.
        /// </summary>
        public static string HelpMigrationJobTargetConnection { get; private set; }
        public static string HelpMigrationJobMailboxMatching { get; private set; }
        public static string HelpMigrationJobAutomatching { get; private set; }
        public static string HelpMigrationJobScheduler { get; private set; }
        public static string HelpMigrationJobTimeFiltering { get; private set; }
        public static string HelpMigrationJobAdvancedSettings { get; private set; }
        public static string HelpMigrationJobNotEwsDontMatchArchiveMailboxes { get; private set; }

        /// <summary>
        /// ApplicationImpersonation and ViewOnlyConfiguration are built on productName.
        /// ViewOnlyRecipients, PublicFolders and ForMailboxCreation use a fixed product segment.
        /// PublicFoldersExchange2010 is a knowledge-base address.
        /// </summary>
        public static string HelpConfigurationStepRoleApplicationImpersonation { get; private set; }
        public static string HelpConfigurationStepRoleViewOnlyRecipients { get; private set; }
        public static string HelpConfigurationStepRoleViewOnlyConfiguration { get; private set; }
        public static string HelpConfigurationStepRoleForMailboxCreation { get; private set; }

        public static string HelpConfigurationStepRolePublicFolders { get; private set; }
        public static string HelpConfigurationStepRolePublicFoldersExchange2010 { get; private set; }

        /// <summary>
        /// All six come straight from HelpConfig, so they stay null whenever loading fails.
        /// </summary>
        public static string HelpUserManual { get; private set; }
        public static string UrlPurchase { get; private set; }
        public static string UrlContactSupport { get; private set; }
        public static string HelpUrlMigrationChecklist { get; private set; }
        public static string UrlSendFeedback { get; private set; }
        public static string UrlProductPage { get; private set; }

        /// <summary>
        /// Get-only, so the static constructor is the only place these can be set. They hold the
        /// same values as HelpConfigurationSourceOffice365Credentials and
        /// HelpConfigurationOffice365SourceSummary.
        /// </summary>
        public static string HelpConfigurationOffice365Credentials { get; }
        public static string HelpConfigurationOffice365Summary { get; }

        public static string HelpUrlTargetMailbox { get; private set; }
        public static string HelpUrlTargetPublicFolders { get; private set; }
        /// <summary>
        /// Get-only and filled from UrlLogMoreInfo in HelpConfig.
        /// </summary>
        public static string HelpLogFiles { get; }

        public static string HelpUrlMigrationScenarios { get; private set; }

        /// <summary>
        /// Both point to sections of the job creation page. In these two addresses the query value
        /// is written inline instead of taken from productWizardVariable.
        /// </summary>
        public static string HelpUrlJobPageGeneral { get; private set; }
        public static string HelpUrlJobPageMailboxesCsv { get; private set; }

        public static string HelpUrlMigrationScenarioStaged { get; private set; }

        /// <summary>
        /// HelpUrlLicensing is a composed guide page. UrlLicensingPricing is built on productName
        /// without the version segment.
        /// </summary>
        public static string HelpUrlLicensing { get; private set; }
        public static string UrlLicensingPricing { get; private set; }
        public static string HelpUrlRefreshEmailsResult { get; private set; }

        /// <summary>
        /// The generic entry is a knowledge-base address; the source and target entries are two
        /// sections of one troubleshooting page.
        /// </summary>
        public static string HelpUrlManuallyRegisterApplication { get; private set; }
        public static string HelpUrlRegisterSourceApplication { get; private set; }
        public static string HelpUrlRegisterTargetApplication { get; private set; }

        /// <summary>
        /// Source registration pages use productName and target ones a fixed product segment. The
        /// three CheckConnection entries each open their own troubleshooting page.
        /// </summary>
        public static string HelpConfigurationOffice365PageSourceApplicationRegistrationType { get; private set; }
        public static string HelpConfigurationOffice365PageTargetApplicationRegistrationType { get; private set; }
        public static string HelpConfigurationOffice365PageSourceManualApplicationRegistration { get; private set; }
        public static string HelpConfigurationOffice365PageTargetManualApplicationRegistration { get; private set; }
        public static string HelpConfigurationOffice365CheckConnectionToApplication { get; private set; }
        public static string HelpConfigurationOffice365CheckConnectionToEws { get; private set; }
        public static string HelpConfigurationOffice365CheckConnectionToGraph { get; private set; }
        /// <summary>
        /// These three carry no query value, and UrlKBLearnMoreEnableArchiveMailbox is a fixed
        /// literal.
        /// </summary>
        public static string HelpRefreshEmailAddressesOutsideSourceExchangeDomain { get; private set; }
        public static string UrlKBLearnMoreEnableArchiveMailbox { get; private set; }
        public static string UrlManageConnectionsReconfiguration { get; private set; }

        /// <summary>
        /// The runtime runs this once, before the first access to any property, so every caller
        /// sees the values set here.
        /// </summary>
        static Urls()
        {
            try
            {
                // Loading comes first inside the try. If it throws, no property has been assigned
                // yet and all of them stay null.
                var helpConfigurator = CHelpConfigLoader<HelpConfig>.Load();

                // These locals feed every composed address. productName and productWizardVariable
                // get their final values two lines below, before any address is built from them.
                string productVer = "3.2";
                string productName = string.Empty;
                string productWizardVariable = string.Empty;

                productName = "office-365-migration";
                productWizardVariable = "4077";

                // Pattern followed by most composed entries: guide base, product segment, version
                // segment, page name, the query value, then an optional section fragment.
                HelpConfigurationServerProtocol = $"https://www.calnelia.com/userguide/{productName}/{productVer}/on-premises-exchange.htm?sts={productWizardVariable}";
                HelpConfigurationServerConnection = $"https://www.calnelia.com/userguide/{productName}/{productVer}/on-premises-exchange.htm?sts={productWizardVariable}#server-connection";
                HelpConfigurationMapiServiceFailed = $"https://www.calnelia.com/userguide/{productName}/{productVer}/configure-data-provider-service.htm?sts={productWizardVariable}";
                HelpConfigurationMapiServerConnectionFailed = $"https://www.calnelia.com/userguide/{productName}/{productVer}/verify-exchange-connection.htm?sts={productWizardVariable}";
                HelpConfigurationMapiAdminGroupMembershipConfirmationFailed = $"https://www.calnelia.com/userguide/{productName}/{productVer}/verify-group-membership.htm?sts={productWizardVariable}";
                HelpConfigurationMapiServiceAccount = $"https://www.calnelia.com/userguide/{productName}/{productVer}/on-premises-exchange.htm?sts={productWizardVariable}#credentials";
                HelpConfigurationMapiSummary = $"https://www.calnelia.com/userguide/{productName}/{productVer}/on-premises-exchange.htm?sts={productWizardVariable}#checklist";
                HelpConfigurationEwsSourceServerConnection = $"https://www.calnelia.com/userguide/{productName}/{productVer}/on-premises-exchange.htm?sts={productWizardVariable}#server-connection-ews";
                HelpConfigurationPowerShellBasicAuthentication = $"https://www.calnelia.com/kb/powershell-over-ip/?sts={productWizardVariable}";
                HelpConfigurationEwsSourceSummary = $"https://www.calnelia.com/userguide/{productName}/{productVer}/on-premises-exchange.htm?sts={productWizardVariable}#checklist";
                HelpConfigurationEwsSourceNoDomainSummary = $"https://www.calnelia.com/userguide/{productName}/{productVer}/on-premises-exchange.htm?sts={productWizardVariable}#checklist-outside-domain";
                HelpConfigurationOffice365SourceSummary = $"https://www.calnelia.com/userguide/{productName}/{productVer}/source-office-365.htm?sts={productWizardVariable}#checklist";
                HelpConfigurationTargetOffice365Cloud = $"https://www.calnelia.com/userguide/office-365-migration/{productVer}/target-office-365.htm?sts={productWizardVariable}#which-office";
                HelpConfigurationEwsTargetServerConnection = $"https://www.calnelia.com/userguide/exchange-migration/{productVer}/target-on-premises.htm?sts={productWizardVariable}#server-location";
                HelpConfigurationEwsTargetSummary = $"https://www.calnelia.com/userguide/exchange-migration/{productVer}/target-on-premises.htm?sts={productWizardVariable}#checklist";
                HelpConfigurationOffice365TargetSummary = $"https://www.calnelia.com/userguide/office-365-migration/{productVer}/target-office-365.htm?sts={productWizardVariable}#checklist";
                HelpConfigurationManagementRoles = $"https://www.calnelia.com/userguide/{productName}/{productVer}/management-roles.htm?sts={productWizardVariable}";
                HelpConfigurationManagementRolesNoSourceDomain = $"https://www.calnelia.com/userguide/{productName}/{productVer}/on-premises-exchange.htm?sts={productWizardVariable}#checklist-impersonation";
                HelpConfigurationEwsServerConnectionFailed = $"https://www.calnelia.com/userguide/{productName}/{productVer}/ews-connection.htm?sts={productWizardVariable}";
                // First read of a HelpConfig member. If helpConfigurator is null, this throws and
                // the catch swallows it. The composed entries above keep their values, and this
                // and every later property stay null.
                HelpConfigurationEwsServerConnectionFailedMismatch = helpConfigurator.UrlHelpServerConnectionFailedMismatch;
                HelpConfigurationSourceOffice365Credentials = $"https://www.calnelia.com/userguide/{productName}/{productVer}/system-requirements.htm?sts={productWizardVariable}#source-office-365";
                HelpConfigurationEwsTargetAdministratorCredentials = $"https://www.calnelia.com/userguide/{productName}/{productVer}/system-requirements.htm?sts={productWizardVariable}#target";
                HelpConfigurationOffice365Credentials = $"https://www.calnelia.com/userguide/{productName}/{productVer}/system-requirements.htm?sts={productWizardVariable}#source-office-365";
                HelpConfigurationOffice365Summary = $"https://www.calnelia.com/userguide/{productName}/{productVer}/source-office-365.htm?sts={productWizardVariable}#checklist";
                HelpConfigurationSourceOffice365Cloud = $"https://www.calnelia.com/userguide/{productName}/{productVer}/source-office-365.htm?sts={productWizardVariable}#which-office";
                HelpConfigurationImapSummary = $"https://www.calnelia.com/userguide/{productName}/{productVer}/imap-source.htm?sts={productWizardVariable}#checklist";
                HelpConfigurationStepRoleApplicationImpersonation = $"https://www.calnelia.com/userguide/{productName}/{productVer}/troubleshooting-applicationimpersonation.htm?sts={productWizardVariable}";
                HelpConfigurationStepRoleViewOnlyConfiguration = $"https://www.calnelia.com/userguide/{productName}/{productVer}/troubleshooting-view-only-configuration.htm?sts={productWizardVariable}";
                HelpConfigurationStepRolePublicFoldersExchange2010 = $"https://www.calnelia.com/kb/grant-permissions-to-public-folders?sts={productWizardVariable}";

                HelpConfigurationStepRoleViewOnlyRecipients = $"https://www.calnelia.com/userguide/exchange-migration/{productVer}/troubleshooting-view-only-recipients.htm?sts={productWizardVariable}";
                HelpConfigurationStepRolePublicFolders = $"https://www.calnelia.com/userguide/exchange-migration/{productVer}/troubleshooting-public-folders-role.htm?sts={productWizardVariable}";
                HelpConfigurationStepRoleForMailboxCreation = $"https://www.calnelia.com/userguide/exchange-migration/{productVer}/troubleshooting-creating-new-mailboxes.htm?sts={productWizardVariable}";
                HelpUrlMigrationScenarios = $"https://www.calnelia.com/userguide/{productName}/{productVer}/migration-types.htm?sts={productWizardVariable}";
                HelpUrlMigrationScenarioStaged = $"https://www.calnelia.com/userguide/{productName}/{productVer}/staged-migration.htm?sts={productWizardVariable}";

                HelpConfigurationEwsSourceAdministratorCredentials = helpConfigurator.UrlHelpConfigurationEwsAdministratorCredentials;
                HelpConfigurationEwsSourceAdministratorCredentialsNoDomain = helpConfigurator.UrlHelpConfigurationEwsAdministratorCredentialsNoDomain;

                HelpConfigurationImapServerConnection = helpConfigurator.UrlHelpImapSourceSettings;
                HelpConfigurationImapServerConnectionGoogle = $"https://www.calnelia.com/userguide/{productName}/{productVer}/imap-source.htm?sts={productWizardVariable}#google";
                HelpConfigurationImapServerThrottling = helpConfigurator.UrlHelpImapThrottling;
                HelpConfigurationImapServerFailed = helpConfigurator.UrlHelpImapConfigurationFailed;

                // Unlike most composed entries, this one has no query value appended.
                HelpMigrationJobExchangeSourceTypes = $"https://www.calnelia.com/userguide/{productName}/{productVer}/create-migration-job.htm#mailbox-types";
                HelpMigrationJobArchiveTroubleshooting = "https://www.calnelia.com/kb/troubleshooting-archive-mailbox-migration";
                HelpMigrationJobExchangeSourceMailboxes = helpConfigurator.UrlHelpConditionsException;
                HelpMigrationJobExchangeFolderTypes = helpConfigurator.UrlHelpJobWizardFolderFilter;

                HelpMigrationJobImapSourceMailboxes = helpConfigurator.UrlHelpJobImapSource;
                HelpMigrationJobImapFolderTypes = helpConfigurator.UrlHelpJobWizardFolderFilter;

                HelpMigrationJobTargetConnection = helpConfigurator.UrlHelpStepTargetMailboxes;
                HelpMigrationJobMailboxMatching = helpConfigurator.UrlHelpAutomatching;
                // Same value as HelpMigrationJobMailboxMatching on the line above.
                HelpMigrationJobAutomatching = helpConfigurator.UrlHelpAutomatching;
                HelpMigrationJobScheduler = helpConfigurator.UrlHelpScheduler;
                HelpMigrationJobTimeFiltering = helpConfigurator.UrlHelpJobWizardTimeFilter;
                HelpMigrationJobAdvancedSettings = helpConfigurator.UrlHelpProgramSettings;
                // Built on productName alone, with no version segment and no query value.
                HelpMigrationJobNotEwsDontMatchArchiveMailboxes = $"https://www.calnelia.com/userguide/{productName}/migration.htm#archive-mailboxes";

                HelpManageSourceConnections = helpConfigurator.UrlHelpManageSourceConnections;
                HelpManageTargetConnections = helpConfigurator.UrlHelpManageConnections;

                HelpUserManual = helpConfigurator.UrlHelp;
                UrlPurchase = helpConfigurator.UrlPurchase;
                UrlContactSupport = helpConfigurator.UrlContactSupport;
                HelpUrlMigrationChecklist = helpConfigurator.UrlMigrationChecklist;
                UrlSendFeedback = helpConfigurator.UrlSendFeedback;
                UrlProductPage = helpConfigurator.UrlProductPage;

                // Composed, unlike its neighbours, which are copied from HelpConfig.
                HelpUrlLicensing = $"https://www.calnelia.com/userguide/{productName}/{productVer}/licensing.htm?sts={productWizardVariable}";
                HelpUrlTargetMailbox = helpConfigurator.UrlHelpTargetMailbox;
                HelpUrlTargetPublicFolders = helpConfigurator.UrlHelpTargetPublicFolders;
                HelpLogFiles = helpConfigurator.UrlLogMoreInfo;
                HelpUrlRefreshEmailsResult = $"https://www.calnelia.com/userguide/{productName}/{productVer}/refresh-email-addresses.htm?sts={productWizardVariable}#results";
                UrlLicensingPricing = $" https://www.calnelia.com/{productName}/pricing?sts={productWizardVariable}";

                // Carries only the query value, with no product or version segment.
                HelpUrlManuallyRegisterApplication = $"https://www.calnelia.com/kb/app-registration-in-azure-ad?sts={productWizardVariable}";
                HelpUrlRegisterSourceApplication = $"https://www.calnelia.com/userguide/{productName}/{productVer}/troubleshooting-application-registration.htm?sts={productWizardVariable}#source";
                HelpUrlRegisterTargetApplication = $"https://www.calnelia.com/userguide/{productName}/{productVer}/troubleshooting-application-registration.htm?sts={productWizardVariable}#target";

                HelpConfigurationOffice365PageSourceApplicationRegistrationType = $"https://www.calnelia.com/userguide/{productName}/{productVer}/source-office-365.htm?sts={productWizardVariable}#app-registration";
                HelpConfigurationOffice365PageTargetApplicationRegistrationType = $"https://www.calnelia.com/userguide/office-365-migration/{productVer}/target-office-365.htm?sts={productWizardVariable}#app-registration";
                HelpConfigurationOffice365PageSourceManualApplicationRegistration = $"https://www.calnelia.com/userguide/{productName}/{productVer}/source-office-365.htm?sts={productWizardVariable}#registration-details";
                HelpConfigurationOffice365PageTargetManualApplicationRegistration = $"https://www.calnelia.com/userguide/office-365-migration/{productVer}/target-office-365.htm?sts={productWizardVariable}#registration-details";
                HelpConfigurationOffice365CheckConnectionToApplication = $"https://www.calnelia.com/userguide/{productName}/{productVer}/troubleshooting-application-authentication.htm?sts={productWizardVariable}";
                HelpConfigurationOffice365CheckConnectionToEws = $"https://www.calnelia.com/userguide/{productName}/{productVer}/troubleshooting-ews-connectivity.htm?sts={productWizardVariable}";
                HelpConfigurationOffice365CheckConnectionToGraph = $"https://www.calnelia.com/userguide/{productName}/{productVer}/troubleshooting-graph-api-connectivity.htm?sts={productWizardVariable}";
                // The query value appears inline here and on the next line rather than through
                // productWizardVariable.
                HelpUrlJobPageGeneral = $"https://www.calnelia.com/userguide/{productName}/{productVer}/create-migration-job.htm?sts=4077#general";
                HelpUrlJobPageMailboxesCsv = $"https://www.calnelia.com/userguide/{productName}/{productVer}/create-migration-job.htm?sts=4077#csv-file";
                // Same page as HelpUrlRefreshEmailsResult but with another fragment and no query
                // value.
                HelpRefreshEmailAddressesOutsideSourceExchangeDomain = $"https://www.calnelia.com/userguide/{productName}/{productVer}/refresh-email-addresses.htm#csv-file";
                UrlKBLearnMoreEnableArchiveMailbox = "https://www.calnelia.com/kb/enable-archive-mailbox";
                // Built on productName without the version segment, and with no query value.
                UrlManageConnectionsReconfiguration = $"https://www.calnelia.com/userguide/{productName}/manage-connections.htm#reconfiguration";
            }
            catch (Exception)
            {
                //Not possible to show error dialog, since we don't know wheter licensing is setup already.
            }
        }
    }
}
