namespace ExchangeMigration.Console.Properties {
    using System;
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Continue demo.
        /// </summary>
        public static string IDS_DEMO_HAS_EXPIRED_WINDOW_CANCEL_BUTTON {
            get {
                return ResourceManager.GetString("IDS_DEMO_HAS_EXPIRED_WINDOW_CANCEL_BUTTON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}&lt;br /&gt;&lt;br /&gt;Note of demo mode:&lt;br /&gt;&lt;br /&gt;Only {1} mailboxes are processed.&lt;br /&gt;&lt;br /&gt;Maximal mailbox size is {2} Mb.&lt;br /&gt;&lt;br /&gt;Mail and public folder migration is not available.&lt;br /&gt;&lt;br /&gt;You can continue run in Demo mode or contact the vendor to purchase the Complete Edition..
        /// </summary>
        public static string IDS_DEMO_HAS_EXPIRED_WINDOW_TEXT {
            get {
                return ResourceManager.GetString("IDS_DEMO_HAS_EXPIRED_WINDOW_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Office 365 environment Automatch can only create User Mailboxes. Remote Mailboxes and Shared Mailboxes can not be created in the cloud..
        /// </summary>
        public static string IDS_DLG_AUTOMATCH_CAN_CREATE_ONLY_PRIMARY_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_DLG_AUTOMATCH_CAN_CREATE_ONLY_PRIMARY_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatch does not support Archive Mailboxes..
        /// </summary>
        public static string IDS_DLG_AUTOMATCH_CANNOT_CREATE_ARCHIVE_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_DLG_AUTOMATCH_CANNOT_CREATE_ARCHIVE_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scheduling allows to select the time of day when the system will send reports at specified time  every day..
        /// </summary>
        public static string IDS_DLG_DESCRIPTION_REPORTS_SCHEDULE {
            get {
                return ResourceManager.GetString("IDS_DLG_DESCRIPTION_REPORTS_SCHEDULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Office 365 tenant only User Mailboxes can be created. Shared Mailboxes and Remote Mailboxes must be  created in Exchange On-Premise..
        /// </summary>
        public static string IDS_DLG_MAILBOX_MATCHING_EDITOR_CAN_CREATE_ONLY_PRIMARY_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_DLG_MAILBOX_MATCHING_EDITOR_CAN_CREATE_ONLY_PRIMARY_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To be able to send reports please specify emails addresses in&lt;br /&gt;Reports -&gt; Settings -&gt; Email Options..
        /// </summary>
        public static string IDS_DLG_REPORTS_OPTIONS_INFO_NO_SEND_EMAILS_OPTIONS {
            get {
                return ResourceManager.GetString("IDS_DLG_REPORTS_OPTIONS_INFO_NO_SEND_EMAILS_OPTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To be able to send reports please specify the target connection in&lt;br /&gt;Reports -&gt; Settings -&gt; Email Options..
        /// </summary>
        public static string IDS_DLG_REPORTS_OPTIONS_INFO_NO_TARGET_CONNECTION {
            get {
                return ResourceManager.GetString("IDS_DLG_REPORTS_OPTIONS_INFO_NO_TARGET_CONNECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Connection Wizard.
        /// </summary>
        public static string IDS_DLG_TARGET_CONNECTION_WIAZRD_CAPTION {
            get {
                return ResourceManager.GetString("IDS_DLG_TARGET_CONNECTION_WIAZRD_CAPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email addresses that will be assigned to the target mailbox. One address must be the primary email address..
        /// </summary>
        public static string IDS_DLG_TARGET_MAILBOX_ADDRESS_EDITOR_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_DLG_TARGET_MAILBOX_ADDRESS_EDITOR_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide internal Exchange addresses.
        /// </summary>
        public static string IDS_DLG_TARGET_MAILBOX_ADDRESS_EDITOR_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_DLG_TARGET_MAILBOX_ADDRESS_EDITOR_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Addresses list.
        /// </summary>
        public static string IDS_EMAIL_ADDRESSES_EDITOR_ADDRESSES_LIST {
            get {
                return ResourceManager.GetString("IDS_EMAIL_ADDRESSES_EDITOR_ADDRESSES_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End date must be later or equal to the start date..
        /// </summary>
        public static string IDS_ERROR_ENDDATE_LESS_THAN_STARTDATE {
            get {
                return ResourceManager.GetString("IDS_ERROR_ENDDATE_LESS_THAN_STARTDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End date must be later or equal to the today.
        /// </summary>
        public static string IDS_ERROR_ENDDATE_LESS_THAN_TODAY {
            get {
                return ResourceManager.GetString("IDS_ERROR_ENDDATE_LESS_THAN_TODAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid user password..
        /// </summary>
        public static string IDS_ERROR_INVALID_USER_PASSWORD {
            get {
                return ResourceManager.GetString("IDS_ERROR_INVALID_USER_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid primary smtp address..
        /// </summary>
        public static string IDS_ERROR_INVALID_USER_PRIMARY_SMTP_ADDRESS {
            get {
                return ResourceManager.GetString("IDS_ERROR_INVALID_USER_PRIMARY_SMTP_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid user principal name..
        /// </summary>
        public static string IDS_ERROR_INVALID_USER_PRINCIPAL_NAME {
            get {
                return ResourceManager.GetString("IDS_ERROR_INVALID_USER_PRINCIPAL_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select administrator for the reports to be generated for..
        /// </summary>
        public static string IDS_ERROR_NO_SERVICE_ACCOUNT {
            get {
                return ResourceManager.GetString("IDS_ERROR_NO_SERVICE_ACCOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error occurred....
        /// </summary>
        public static string IDS_ERROR_OCCURRED {
            get {
                return ResourceManager.GetString("IDS_ERROR_OCCURRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not re-run the migration job. Continuing the migration will cause LOST DATA in the target. Please open a ticket with support..
        /// </summary>
        public static string IDS_ERROR_START_JOB {
            get {
                return ResourceManager.GetString("IDS_ERROR_START_JOB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trial period has expired. You can continue running the existing migration jobs by resetting their status..
        /// </summary>
        public static string IDS_ERROR_START_JOB_READONLY_MODE {
            get {
                return ResourceManager.GetString("IDS_ERROR_START_JOB_READONLY_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect value..
        /// </summary>
        public static string IDS_ERROR_THROTTLING_MAX_IMAP_SESSIONS_INCORRECT_VALUE {
            get {
                return ResourceManager.GetString("IDS_ERROR_THROTTLING_MAX_IMAP_SESSIONS_INCORRECT_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value.&lt;br /&gt;Please fill all the information and make sure that the values are correct..
        /// </summary>
        public static string IDS_ERROR_THROTTLING_OPTIONS_INCORRECT_VALUE {
            get {
                return ResourceManager.GetString("IDS_ERROR_THROTTLING_OPTIONS_INCORRECT_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please schedule the day and time to run the migration jobs..
        /// </summary>
        public static string IDS_ERROR_WEEKSCHEDULE_IS_EMPTY {
            get {
                return ResourceManager.GetString("IDS_ERROR_WEEKSCHEDULE_IS_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The schedule days selected are outside the start and end dates..
        /// </summary>
        public static string IDS_ERROR_WEEKSCHEDULE_IS_NOT_IN_START_END_DATE {
            get {
                return ResourceManager.GetString("IDS_ERROR_WEEKSCHEDULE_IS_NOT_IN_START_END_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system do not allow to edit data while the migration is running..
        /// </summary>
        public static string IDS_EXCEPTION_EDIT_WHILE_MIGRATION_IS_RUNNING {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_EDIT_WHILE_MIGRATION_IS_RUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add email address..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_ADD_EMAIL_ADDRESS {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_ADD_EMAIL_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add new migration job..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_ADD_NEW_JOB {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_ADD_NEW_JOB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to delete alert..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_ALERTS_DELETE {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_ALERTS_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get alerts..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_ALERTS_DOWNLOAD {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_ALERTS_DOWNLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to close how to start control box..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_CLOSE_HOW_TO_START_BOX {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_CLOSE_HOW_TO_START_BOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add new target connection..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_CONNECTION_ADD_TARGET {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_CONNECTION_ADD_TARGET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to edit target connection..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_CONNECTION_EDIT_TARGET {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_CONNECTION_EDIT_TARGET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to manage target connection..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_CONNECTION_MANAGE {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_CONNECTION_MANAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to edit condition exception..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_EDIT_CONDITION_EXCEPTION {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_EDIT_CONDITION_EXCEPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get job information summary..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_GET_JOB_DATA_SUMMARY_BOX {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_GET_JOB_DATA_SUMMARY_BOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open command..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_COMMAND {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_COMMAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open migration job wizard..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_JOB_WIZARD {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_JOB_WIZARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open migration jobs tab..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_JOBS_TAB {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_JOBS_TAB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open licensing window..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_LICENSING_WND {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_LICENSING_WND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open quick tour window..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_QUICKTOUR_WND {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_QUICKTOUR_WND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open reports for the selected migration job..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_REPORT_JOB {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_REPORT_JOB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open reports for all the  migration jobs..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_REPORT_JOB_OVERALL {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_REPORT_JOB_OVERALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open reports for the selected mailbox..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_REPORT_MAILBOX {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_REPORT_MAILBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open report settings window..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_OPEN_REPORT_SETTINGS_WND {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_OPEN_REPORT_SETTINGS_WND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to select target mailbox..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_SELECT_TARGET_MAILBOX {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_SELECT_TARGET_MAILBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to select target mailbox. No target connection defined..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_SELECT_TARGET_MAILBOX_CONNECTION_NULL {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_SELECT_TARGET_MAILBOX_CONNECTION_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set mailbox priority..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_SET_PRIORITY {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_SET_PRIORITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to unmatch mailbox..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_UNMATCH_MAILBOX {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_UNMATCH_MAILBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add filter..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_USER_FILTER_ADD {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_USER_FILTER_ADD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to edit filter..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_USER_FILTER_EDIT {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_USER_FILTER_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to remove filter..
        /// </summary>
        public static string IDS_EXCEPTION_FAILED_USER_FILTER_REMOVE {
            get {
                return ResourceManager.GetString("IDS_EXCEPTION_FAILED_USER_FILTER_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AD Users.
        /// </summary>
        public static string IDS_FILTER_ADUSER_PLURAL {
            get {
                return ResourceManager.GetString("IDS_FILTER_ADUSER_PLURAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AD User.
        /// </summary>
        public static string IDS_FILTER_ADUSER_SINGULAR {
            get {
                return ResourceManager.GetString("IDS_FILTER_ADUSER_SINGULAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to include all users.
        /// </summary>
        public static string IDS_FILTER_ALL_USERS {
            get {
                return ResourceManager.GetString("IDS_FILTER_ALL_USERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to and.
        /// </summary>
        public static string IDS_FILTER_AND {
            get {
                return ResourceManager.GetString("IDS_FILTER_AND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to except.
        /// </summary>
        public static string IDS_FILTER_EXCEPT {
            get {
                return ResourceManager.GetString("IDS_FILTER_EXCEPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AD Groups.
        /// </summary>
        public static string IDS_FILTER_GROUP_PLURAL {
            get {
                return ResourceManager.GetString("IDS_FILTER_GROUP_PLURAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AD Group.
        /// </summary>
        public static string IDS_FILTER_GROUP_SINGULAR {
            get {
                return ResourceManager.GetString("IDS_FILTER_GROUP_SINGULAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to more.
        /// </summary>
        public static string IDS_FILTER_MORE {
            get {
                return ResourceManager.GetString("IDS_FILTER_MORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Office 365 Users.
        /// </summary>
        public static string IDS_FILTER_O365USER_PLURAL {
            get {
                return ResourceManager.GetString("IDS_FILTER_O365USER_PLURAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Office 365 User.
        /// </summary>
        public static string IDS_FILTER_O365USER_SINGULAR {
            get {
                return ResourceManager.GetString("IDS_FILTER_O365USER_SINGULAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OUs.
        /// </summary>
        public static string IDS_FILTER_OU_PLURAL {
            get {
                return ResourceManager.GetString("IDS_FILTER_OU_PLURAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OU.
        /// </summary>
        public static string IDS_FILTER_OU_SINGULAR {
            get {
                return ResourceManager.GetString("IDS_FILTER_OU_SINGULAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange Users.
        /// </summary>
        public static string IDS_FILTER_USER_PLURAL {
            get {
                return ResourceManager.GetString("IDS_FILTER_USER_PLURAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Exchange User.
        /// </summary>
        public static string IDS_FILTER_USER_SINGULAR {
            get {
                return ResourceManager.GetString("IDS_FILTER_USER_SINGULAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatch failed to generate report. Please retry or open a ticket with support..
        /// </summary>
        public static string IDS_FMT_AUTOMATCH_FAILED_TO_GENERATE_REPORT {
            get {
                return ResourceManager.GetString("IDS_FMT_AUTOMATCH_FAILED_TO_GENERATE_REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A fatal error occurred in {0}
        ///Report to support with a description on how to reproduce the problem.
        ///
        ///{1}.
        /// </summary>
        public static string IDS_FMT_FATAL_ERROR {
            get {
                return ResourceManager.GetString("IDS_FMT_FATAL_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Will be matched to Mail User.&lt;br /&gt;User principal name: {0}.
        /// </summary>
        public static string IDS_FMT_MATCHING_DESCRIPTION_MAIL_USER_MATCHED_EXCHANGE {
            get {
                return ResourceManager.GetString("IDS_FMT_MATCHING_DESCRIPTION_MAIL_USER_MATCHED_EXCHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the target mailbox will be matched to a mail user&lt;br /&gt;Office365 user principal name: {0}.
        /// </summary>
        public static string IDS_FMT_MATCHING_DESCRIPTION_MAIL_USER_MATCHED_OFFICE365 {
            get {
                return ResourceManager.GetString("IDS_FMT_MATCHING_DESCRIPTION_MAIL_USER_MATCHED_OFFICE365", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Will be matched to Mail User named {0}..
        /// </summary>
        public static string IDS_FMT_MATCHING_PREVIEW_MAIL_USER_MATCHED {
            get {
                return ResourceManager.GetString("IDS_FMT_MATCHING_PREVIEW_MAIL_USER_MATCHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Good news.
        /// </summary>
        public static string IDS_GOOD_NEWS {
            get {
                return ResourceManager.GetString("IDS_GOOD_NEWS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string IDS_HELP {
            get {
                return ResourceManager.GetString("IDS_HELP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Data Transfer.
        /// </summary>
        public static string IDS_IMAP_THROTTLING_OPTIONS_DATA_TRANSFER_DAY {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_OPTIONS_DATA_TRANSFER_DAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hourly Data Transfer.
        /// </summary>
        public static string IDS_IMAP_THROTTLING_OPTIONS_DATA_TRANSFER_HOUR {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_OPTIONS_DATA_TRANSFER_HOUR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Transfer Options.
        /// </summary>
        public static string IDS_IMAP_THROTTLING_OPTIONS_DATA_TRANSFER_SECTION {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_OPTIONS_DATA_TRANSFER_SECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define throtting options to be used during the migration. Adjust these setting to match your environment..
        /// </summary>
        public static string IDS_IMAP_THROTTLING_OPTIONS_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_OPTIONS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Retry Time.
        /// </summary>
        public static string IDS_IMAP_THROTTLING_OPTIONS_JOB_RETRY_TIME {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_OPTIONS_JOB_RETRY_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Connections Number.
        /// </summary>
        public static string IDS_IMAP_THROTTLING_OPTIONS_MAX_CONNECTION_NUMBER {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_OPTIONS_MAX_CONNECTION_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string IDS_IMAP_THROTTLING_OPTIONS_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_OPTIONS_WINDOW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value..
        /// </summary>
        public static string IDS_IMAP_THROTTLING_VALIDATE_CONTROLS {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_VALIDATE_CONTROLS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} can not be less or equal to 0..
        /// </summary>
        public static string IDS_IMAP_THROTTLING_VALIDATE_LESS_EQUALS_ZERO {
            get {
                return ResourceManager.GetString("IDS_IMAP_THROTTLING_VALIDATE_LESS_EQUALS_ZERO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV Files Column.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_DATA_PREVIEW_COLUMN_NAME {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_DATA_PREVIEW_COLUMN_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_DATA_PREVIEW_GROUP {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_DATA_PREVIEW_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview of the CSV file..
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_DATA_PREVIEW_GROUP_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_DATA_PREVIEW_GROUP_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map CSV file columns to Mailboxes fields in the next step..
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV Files Column.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_DISPLAY_NAME {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_DISPLAY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Login.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_EMAIL_LOGIN {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_EMAIL_LOGIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Name.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_FIRST_NAME {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_FIRST_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Name.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_LAST_NAME {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_LAST_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_PASSWORD {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Columns.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_TITLE {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_GROUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;None&gt;.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_SELECTION_CLEAR {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FIELDS_MAPPING_SELECTION_CLEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please map Email Login column of CSV file to Target email field..
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_EMAIL_VALIDATE {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_EMAIL_VALIDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to read data from specified file. The file could be open in another program.
        ///Please close the file and retry..
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_FAILED_TO_READ_FROM_FILE {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_FAILED_TO_READ_FROM_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First line contains column names : display names of columns in other csv-editing packages, such as Excel..
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_COLUMN_HAS_HEADERS {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_COLUMN_HAS_HEADERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delimiter.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comma.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_COMMA {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_COMMA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other Delimiter.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER_USER_SELECTED {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER_USER_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Semicolon.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_SEMICOLON {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_SEMICOLON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Space.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_SPACE {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_SPACE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_TAB {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_TAB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure options including file encodings, delimiter and column titles..
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encoding.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_ENCODING {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_ENCODING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Qualifier.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Quotes.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_DOUBLE_QUOTES {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_DOUBLE_QUOTES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_NONE {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Quotes.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_SINGLE_QUOTES {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_SINGLE_QUOTES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV File Options.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_TITLE {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please make sure all the mandatory fields are mapped..
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_MANDATORY_FIELDS_VALIDATE {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_MANDATORY_FIELDS_VALIDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Mailboxes From CSV File.
        /// </summary>
        public static string IDS_IMPORT_MAILBOXES_FROM_CSV_TITLE {
            get {
                return ResourceManager.GetString("IDS_IMPORT_MAILBOXES_FROM_CSV_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select one or more Mailboxes from the list below..
        /// </summary>
        public static string IDS_INFO_AUTOMATCH_SELECTED_SELECT_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_INFO_AUTOMATCH_SELECTED_SELECT_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System found issues..
        /// </summary>
        public static string IDS_INFO_BAD_NEWS_DISPLAY_COUNT {
            get {
                return ResourceManager.GetString("IDS_INFO_BAD_NEWS_DISPLAY_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select one or more Mailboxes from the list below..
        /// </summary>
        public static string IDS_INFO_EDIT_PASSWORD_SELECT_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_INFO_EDIT_PASSWORD_SELECT_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System did not find any critical issues..
        /// </summary>
        public static string IDS_INFO_GOOD_NEWS_DISPLAY_COUNT {
            get {
                return ResourceManager.GetString("IDS_INFO_GOOD_NEWS_DISPLAY_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select one or more Mailboxes from the list below..
        /// </summary>
        public static string IDS_INFO_MATCH_SELECTED_SELECT_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_INFO_MATCH_SELECTED_SELECT_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select one or more Mailboxes from the list below..
        /// </summary>
        public static string IDS_INFO_REFRESH_EMAIL_ADDRESSES_FOR_SELECTED_SELECT_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_INFO_REFRESH_EMAIL_ADDRESSES_FOR_SELECTED_SELECT_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Mailboxes with processed items found..
        /// </summary>
        public static string IDS_INFO_RESET_MAILBOX_STATE_NOTHING_TO_RESET {
            get {
                return ResourceManager.GetString("IDS_INFO_RESET_MAILBOX_STATE_NOTHING_TO_RESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select one or more Mailboxes from the list below..
        /// </summary>
        public static string IDS_INFO_RESET_MAILBOX_STATE_SELECT_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_INFO_RESET_MAILBOX_STATE_SELECT_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select one or more Mailboxes from the list below..
        /// </summary>
        public static string IDS_INFO_SET_PRIORITY_SELECT_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_INFO_SET_PRIORITY_SELECT_MAILBOXES", resourceCulture);
            }
        }
    }
}
