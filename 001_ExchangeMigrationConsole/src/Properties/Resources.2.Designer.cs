namespace ExchangeMigration.Console.Properties {
    using System;
    
    
    public partial class Resources {
        
        public static string IDS_AUTOMATCH_PREDEFINED_WINDOW_FIRST_NAME_LAST_NAME {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_PREDEFINED_WINDOW_FIRST_NAME_LAST_NAME", resourceCulture);
            }
        }

        public static string IDS_AUTOMATCH_PREDEFINED_WINDOW_SMTP {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_PREDEFINED_WINDOW_SMTP", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_PREDEFINED_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_PREDEFINED_WINDOW_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_HTML_FILE_PATH {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_HTML_FILE_PATH", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_CREATE_USER_MAILBOX {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_CREATE_USER_MAILBOX", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_ENABLE_MAILBOX {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_ENABLE_MAILBOX", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_NONE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_NONE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_SECTION_TITLE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_SECTION_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_REASON_ARCHIVE_NOT_FOUND {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_REASON_ARCHIVE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_REASON_CANNOT_GENERATE_UPN {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_REASON_CANNOT_GENERATE_UPN", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_REASON_MAILBOX_NOT_ENABLE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_REASON_MAILBOX_NOT_ENABLE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_REASON_MANY_RESULTS {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_REASON_MANY_RESULTS", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_REASON_NO_SOURCE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_REASON_NO_SOURCE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_REASON_PUBLICFOLDER_NOT_FOUND {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_REASON_PUBLICFOLDER_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_SECTION_O365LICENSE_AVAILABLE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_SECTION_O365LICENSE_AVAILABLE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_SECTION_O365LICENSE_TITLE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_SECTION_O365LICENSE_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_SECTION_O365LICENSE_TOTAL {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_SECTION_O365LICENSE_TOTAL", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_SECTION_TITLE {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_SECTION_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_SOURCE_MAILBOXES_LABEL {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_SOURCE_MAILBOXES_LABEL", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_USERS_ALREADY_MATCHED {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_USERS_ALREADY_MATCHED", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_USERS_AUTOMATCHED {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_USERS_AUTOMATCHED", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_USERS_MANUALMATCH {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_USERS_MANUALMATCH", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_USERS_NOT_MATCHED {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_USERS_NOT_MATCHED", resourceCulture);
            }
        }
        
        public static string IDS_AUTOMATCH_REPORT_SUMMARY_USERS_TOTAL {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_REPORT_SUMMARY_USERS_TOTAL", resourceCulture);
            }
        }
        
        public static string IDS_BAD_NEWS {
            get {
                return ResourceManager.GetString("IDS_BAD_NEWS", resourceCulture);
            }
        }
        
        public static string IDS_BUTTON_CANCEL {
            get {
                return ResourceManager.GetString("IDS_BUTTON_CANCEL", resourceCulture);
            }
        }
        
        public static string IDS_BUTTON_IMPORT {
            get {
                return ResourceManager.GetString("IDS_BUTTON_IMPORT", resourceCulture);
            }
        }
        
        public static string IDS_BUTTON_OK {
            get {
                return ResourceManager.GetString("IDS_BUTTON_OK", resourceCulture);
            }
        }
        
        public static string IDS_BUTTON_YES {
            get {
                return ResourceManager.GetString("IDS_BUTTON_YES", resourceCulture);
            }
        }
        
        public static string IDS_BUY_ADDITIONAL_LIC {
            get {
                return ResourceManager.GetString("IDS_BUY_ADDITIONAL_LIC", resourceCulture);
            }
        }
        
        public static string IDS_BUY_FULL_VERSION {
            get {
                return ResourceManager.GetString("IDS_BUY_FULL_VERSION", resourceCulture);
            }
        }
        
        public static string IDS_CAPTION_MAILBOX_MATCHING {
            get {
                return ResourceManager.GetString("IDS_CAPTION_MAILBOX_MATCHING", resourceCulture);
            }
        }
        
        public static string IDS_CAPTION_MAIN_WINDOW_DEMO_LICENCE {
            get {
                return ResourceManager.GetString("IDS_CAPTION_MAIN_WINDOW_DEMO_LICENCE", resourceCulture);
            }
        }
        
        public static string IDS_CAPTION_MAIN_WINDOW_DEMO_LICENCE_ONE_DAY {
            get {
                return ResourceManager.GetString("IDS_CAPTION_MAIN_WINDOW_DEMO_LICENCE_ONE_DAY", resourceCulture);
            }
        }
        
        public static string IDS_CAPTION_MAIN_WINDOW_LICENSE_DEMO_EXPIRED {
            get {
                return ResourceManager.GetString("IDS_CAPTION_MAIN_WINDOW_LICENSE_DEMO_EXPIRED", resourceCulture);
            }
        }
        
        public static string IDS_CAPTION_MAIN_WINDOW_NOT_LICENSED {
            get {
                return ResourceManager.GetString("IDS_CAPTION_MAIN_WINDOW_NOT_LICENSED", resourceCulture);
            }
        }
        
        public static string IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENCE {
            get {
                return ResourceManager.GetString("IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENCE", resourceCulture);
            }
        }
        
        public static string IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENCE_ONE_DAY {
            get {
                return ResourceManager.GetString("IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENCE_ONE_DAY", resourceCulture);
            }
        }
        
        public static string IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENSE_EXPIRED {
            get {
                return ResourceManager.GetString("IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENSE_EXPIRED", resourceCulture);
            }
        }
        
        public static string IDS_CERTIFICATE_IMPORT_WINDOW_HEADER {
            get {
                return ResourceManager.GetString("IDS_CERTIFICATE_IMPORT_WINDOW_HEADER", resourceCulture);
            }
        }
        
        public static string IDS_CERTIFICATE_STORE_LOCATION {
            get {
                return ResourceManager.GetString("IDS_CERTIFICATE_STORE_LOCATION", resourceCulture);
            }
        }
        
        public static string IDS_CERTIFICATE_STORE_NAME {
            get {
                return ResourceManager.GetString("IDS_CERTIFICATE_STORE_NAME", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_CONNECTION_IMAP_CHECK_FAILED {
            get {
                return ResourceManager.GetString("IDS_CHECK_CONNECTION_IMAP_CHECK_FAILED", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_CONNECTION_IMAP_CHECK_FINISHED {
            get {
                return ResourceManager.GetString("IDS_CHECK_CONNECTION_IMAP_CHECK_FINISHED", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_CONNECTION_IMAP_CHECK_INPROGRESS {
            get {
                return ResourceManager.GetString("IDS_CHECK_CONNECTION_IMAP_CHECK_INPROGRESS", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_CONNECTION_IMAP_CHECK_NOTSTARTED {
            get {
                return ResourceManager.GetString("IDS_CHECK_CONNECTION_IMAP_CHECK_NOTSTARTED", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_DESCRIPTION_FAILURE {
            get {
                return ResourceManager.GetString("IDS_CHECK_DESCRIPTION_FAILURE", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_DESCRIPTION_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_CHECK_DESCRIPTION_SUCCESS", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_DESCRIPTION_WARNING {
            get {
                return ResourceManager.GetString("IDS_CHECK_DESCRIPTION_WARNING", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_FOR_UPDATES_WEBSITE {
            get {
                return ResourceManager.GetString("IDS_CHECK_FOR_UPDATES_WEBSITE", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010 {
            get {
                return ResourceManager.GetString("IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010_DETAILS {
            get {
                return ResourceManager.GetString("IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010_DETAILS_LEARN_MORE {
            get {
                return ResourceManager.GetString("IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010_DETAILS_LEARN_MORE", resourceCulture);
            }
        }
        
        public static string IDS_CHOOSE_DATABASE_VALIDATE_INFO {
            get {
                return ResourceManager.GetString("IDS_CHOOSE_DATABASE_VALIDATE_INFO", resourceCulture);
            }
        }
        
        public static string IDS_CHOOSE_DATABASE_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("IDS_CHOOSE_DATABASE_WINDOW_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_COMMAND_ADD_NEW_SOURCE_CONNECTION {
            get {
                return ResourceManager.GetString("IDS_COMMAND_ADD_NEW_SOURCE_CONNECTION", resourceCulture);
            }
        }
        
        public static string IDS_COMMAND_ADD_NEW_TARGET_CONNECTION {
            get {
                return ResourceManager.GetString("IDS_COMMAND_ADD_NEW_TARGET_CONNECTION", resourceCulture);
            }
        }
        
        public static string IDS_COMMAND_CUSTOM {
            get {
                return ResourceManager.GetString("IDS_COMMAND_CUSTOM", resourceCulture);
            }
        }
        
        public static string IDS_COMMAND_MANAGE_SOURCE_CONNECTION {
            get {
                return ResourceManager.GetString("IDS_COMMAND_MANAGE_SOURCE_CONNECTION", resourceCulture);
            }
        }
        
        public static string IDS_COMMAND_MANAGE_TARGET_CONNECTION {
            get {
                return ResourceManager.GetString("IDS_COMMAND_MANAGE_TARGET_CONNECTION", resourceCulture);
            }
        }
        
        public static string IDS_CONDITION_EXCEPTION_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_CONDITION_EXCEPTION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string IDS_CONDITIONS_EXCEPTIONS_BOX_LINK {
            get {
                return ResourceManager.GetString("IDS_CONDITIONS_EXCEPTIONS_BOX_LINK", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_ACTION_CHECK_CONNECTION_FAILED_DETAILS_TITLE_MISMATCH {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_ACTION_CHECK_CONNECTION_FAILED_DETAILS_TITLE_MISMATCH", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_ACTION_CHECK_CONNECTION_FAILED_MISMATCH {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_ACTION_CHECK_CONNECTION_FAILED_MISMATCH", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_CONFIGURATION_BUTTON {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_CONFIGURATION_BUTTON", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_CONFIGURATION_FAILED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_CONFIGURATION_FAILED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_CONFIGURATION_FINISHED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_CONFIGURATION_FINISHED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_CONFIGURATION_NOT_STARTED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_CONFIGURATION_NOT_STARTED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_CONFIGURATION_PAGE_NAME {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_CONFIGURATION_PAGE_NAME", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_CONFIGURATION_SUCCEEDED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_CONFIGURATION_SUCCEEDED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_INPROGRESS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_INPROGRESS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_NOTSTARTED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_NOTSTARTED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_O365_PAGE_CLOUD_NAME {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_O365_PAGE_CLOUD_NAME", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED_DETAILS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FINISHED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FINISHED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FINISHED_DETAILS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FINISHED_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FAILED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FAILED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FAILED_DETAILS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FAILED_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FINISHED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FINISHED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FINISHED_DETAILS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FINISHED_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_INPROGESS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_INPROGESS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_NOTSTARTED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_NOTSTARTED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FAILED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FAILED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FAILED_DETAILS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FAILED_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FINISHED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FINISHED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FINISHED_DETAILS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FINISHED_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_INPROGRESS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_INPROGRESS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_NOTSTARTED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_NOTSTARTED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_CONNECTION_QUESTION {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_CONNECTION_QUESTION", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_ONLYONE_MAPI_CONNECTION_WARNING {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_ONLYONE_MAPI_CONNECTION_WARNING", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_CONNECTION_IN_DOMAIN {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_CONNECTION_IN_DOMAIN", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_CONNECTION_OUTSIDE_DOMAIN {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_CONNECTION_OUTSIDE_DOMAIN", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NAME {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NAME", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NOEXCHANGESELECTED_WARNING {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NOEXCHANGESELECTED_WARNING", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NOEXCHANGEVERSION_WARNING {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NOEXCHANGEVERSION_WARNING", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVICEACCOUNT_NAME {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVICEACCOUNT_NAME", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_PROTOCOL_NAME {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_PROTOCOL_NAME", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_POWERSHELL_ACTION_CHECK_CONNECTION_FAILED {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_POWERSHELL_ACTION_CHECK_CONNECTION_FAILED", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_SOURCE_EXCHANGE_POWERSHELL_ACTION_CHECK_CONNECTION_FAILED_DETAILS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_SOURCE_EXCHANGE_POWERSHELL_ACTION_CHECK_CONNECTION_FAILED_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_TYPE_EXCHANGE_EWS {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_TYPE_EXCHANGE_EWS", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_TYPE_EXCHANGE_MAPI {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_TYPE_EXCHANGE_MAPI", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_TYPE_IMAP {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_TYPE_IMAP", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_TYPE_OFFICE365 {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_TYPE_OFFICE365", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_WIZARD_PAGE_MANUAL_REGISTRATION_HEADER {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_WIZARD_PAGE_MANUAL_REGISTRATION_HEADER", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_WIZARD_PAGE_REGISTRATION_TYPE_HEADER {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_WIZARD_PAGE_REGISTRATION_TYPE_HEADER", resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_WIZARD_PAGE_REGISTRATION_TYPE_LOGGED_IN_TEXT {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_WIZARD_PAGE_REGISTRATION_TYPE_LOGGED_IN_TEXT", resourceCulture);
            }
        }
        
        public static string IDS_CONTACT_SUPPORT {
            get {
                return ResourceManager.GetString("IDS_CONTACT_SUPPORT", resourceCulture);
            }
        }
        
        public static string IDS_CREATE_EMAIL_FORMAT_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("IDS_CREATE_EMAIL_FORMAT_WINDOW_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_CREATE_MAILBOX_FORMAT_PLACEHOLDER_EXACT_DISPLAYNAME {
            get {
                return ResourceManager.GetString("IDS_CREATE_MAILBOX_FORMAT_PLACEHOLDER_EXACT_DISPLAYNAME", resourceCulture);
            }
        }
        
        public static string IDS_CREATE_MAILBOX_FORMAT_PLACEHOLDER_EXACT_EMAIL {
            get {
                return ResourceManager.GetString("IDS_CREATE_MAILBOX_FORMAT_PLACEHOLDER_EXACT_EMAIL", resourceCulture);
            }
        }
        
        public static string IDS_CREATE_USER_EMAIL_FORMAT_WINDOW_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_CREATE_USER_EMAIL_FORMAT_WINDOW_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string IDS_CREATE_USER_UPN_FORMAT_WINDOW_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_CREATE_USER_UPN_FORMAT_WINDOW_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string IDS_CUSTOM_DELIMITER_DELIMITER_CHARACTER {
            get {
                return ResourceManager.GetString("IDS_CUSTOM_DELIMITER_DELIMITER_CHARACTER", resourceCulture);
            }
        }
        
        public static string IDS_CUSTOM_DELIMITER_TITLE {
            get {
                return ResourceManager.GetString("IDS_CUSTOM_DELIMITER_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_DEMO_HAS_EXPIRED_WINDOW_ACTIVATE_BUTTON {
            get {
                return ResourceManager.GetString("IDS_DEMO_HAS_EXPIRED_WINDOW_ACTIVATE_BUTTON", resourceCulture);
            }
        }
    }
}
