namespace ExchangeMigration.Console.Properties {
    using System;
    
    
    // Resources the code reads that no other part of the class declares.
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Propose a new mailbox when no target user is found.
        /// </summary>
        public static string IDS_AUTOMATCH_OPTIONS_ENABLE_MAILBOX_CREATION {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_OPTIONS_ENABLE_MAILBOX_CREATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Match again mailboxes that already have a target.
        /// </summary>
        public static string IDS_AUTOMATCH_OPTIONS_REMATCH_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_AUTOMATCH_OPTIONS_REMATCH_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials.
        /// </summary>
        public static string IDS_CONNECTION_PAGE_EWS_CREDENTIALS_NAME {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_PAGE_EWS_CREDENTIALS_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The password and its confirmation do not match..
        /// </summary>
        public static string IDS_ERROR_NOT_MATCH_SERVICE_ACCOUNT_CONFIRM_PASSWORD {
            get {
                return ResourceManager.GetString("IDS_ERROR_NOT_MATCH_SERVICE_ACCOUNT_CONFIRM_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select organizational unit.
        /// </summary>
        public static string IDS_USERS_FILTER_ORGANIZATION_UNIT_WND_TITLE {
            get {
                return ResourceManager.GetString("IDS_USERS_FILTER_ORGANIZATION_UNIT_WND_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the source type removes the {0} from the job. Are you sure you want to change the source type?.
        /// </summary>
        public static string IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE {
            get {
                return ResourceManager.GetString("IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the source type of this job removes its {0}. Are you sure you want to change the source type?.
        /// </summary>
        public static string IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE_EDIT {
            get {
                return ResourceManager.GetString("IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This job has already been started. Changing the source type removes its {0} together with their migration state. Are you sure you want to change the source type?.
        /// </summary>
        public static string IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE_STARTED {
            get {
                return ResourceManager.GetString("IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CHANGE_SOURCE_TYPE_STARTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to close the application?.
        /// </summary>
        public static string IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CLOSE_THE_APPLICATION {
            get {
                return ResourceManager.GetString("IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CLOSE_THE_APPLICATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mailboxes cannot be created in a job that exports to CSV..
        /// </summary>
        public static string IDS_WARNING_CREATE_MAILBOX_OPTION_DISABLED_IN_CSV_JOB {
            get {
                return ResourceManager.GetString("IDS_WARNING_CREATE_MAILBOX_OPTION_DISABLED_IN_CSV_JOB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a password for the new user..
        /// </summary>
        public static string IDS_WARNING_CREATE_USER_PASSWORD_EMPTY {
            get {
                return ResourceManager.GetString("IDS_WARNING_CREATE_USER_PASSWORD_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a user principal name for the new user..
        /// </summary>
        public static string IDS_WARNING_CREATE_USER_UPN_EMPTY {
            get {
                return ResourceManager.GetString("IDS_WARNING_CREATE_USER_UPN_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection cannot be deleted, it is used by {0} jobs: {1}..
        /// </summary>
        public static string IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_PLURAL {
            get {
                return ResourceManager.GetString("IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_PLURAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection cannot be deleted, it is used by the job {0}..
        /// </summary>
        public static string IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_SIGULAR {
            get {
                return ResourceManager.GetString("IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_SIGULAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This applies to the {0} selected mailboxes only. Press Ctrl+A to select all mailboxes. Do you want to continue?.
        /// </summary>
        public static string IDS_WARNING_FEATURE_FOR_SELECTED_MANY_MAILBOXES_CTRL_A {
            get {
                return ResourceManager.GetString("IDS_WARNING_FEATURE_FOR_SELECTED_MANY_MAILBOXES_CTRL_A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This applies to the selected mailbox only. Press Ctrl+A to select all mailboxes. Do you want to continue?.
        /// </summary>
        public static string IDS_WARNING_FEATURE_FOR_SELECTED_ONE_MAILBOX_CTRL_A {
            get {
                return ResourceManager.GetString("IDS_WARNING_FEATURE_FOR_SELECTED_ONE_MAILBOX_CTRL_A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} field is missing, so &apos;{1}&apos; cannot be used..
        /// </summary>
        public static string IDS_WARNING_FMT_FORMAT_REQUIRED_FILED_MISSING {
            get {
                return ResourceManager.GetString("IDS_WARNING_FMT_FORMAT_REQUIRED_FILED_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the IMAP server host..
        /// </summary>
        public static string IDS_WARNING_IMAP_SERVER_HOST_MISSING {
            get {
                return ResourceManager.GetString("IDS_WARNING_IMAP_SERVER_HOST_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The email address is not valid..
        /// </summary>
        public static string IDS_WARNING_INVALID_EMAIL_ADDRESS {
            get {
                return ResourceManager.GetString("IDS_WARNING_INVALID_EMAIL_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An Exchange source connection with these settings already exists..
        /// </summary>
        public static string IDS_WARNING_NEW_SOURCE_EWS_CONNECTION_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("IDS_WARNING_NEW_SOURCE_EWS_CONNECTION_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An IMAP source connection with these settings already exists..
        /// </summary>
        public static string IDS_WARNING_NEW_SOURCE_IMAP_CONNECTION_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("IDS_WARNING_NEW_SOURCE_IMAP_CONNECTION_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A target connection with these settings already exists..
        /// </summary>
        public static string IDS_WARNING_NEW_TARGET_CONNECTION_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("IDS_WARNING_NEW_TARGET_CONNECTION_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a server..
        /// </summary>
        public static string IDS_WARNING_NO_SERVER_SELECTED {
            get {
                return ResourceManager.GetString("IDS_WARNING_NO_SERVER_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No password has been entered for the service account. Do you want to continue without a password?.
        /// </summary>
        public static string IDS_WARNING_NO_SERVICE_ACCOUNT_PASSWORD {
            get {
                return ResourceManager.GetString("IDS_WARNING_NO_SERVICE_ACCOUNT_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To migrate public folders to Office 365, the account {0} needs permissions on the target public folders..
        /// </summary>
        public static string IDS_WARNING_TARGET_PUBLIC_FOLDERS_O365 {
            get {
                return ResourceManager.GetString("IDS_WARNING_TARGET_PUBLIC_FOLDERS_O365", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_ACCOUNT_PAGE_NAME {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_ACCOUNT_PAGE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot connect with the application {0}..
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_FAILED {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected with the application.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_FINISH {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_FINISH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting with the application....
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_INPROGRESS {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_INPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect with the application.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_NOTSTART {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_NOTSTART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application {0} can connect to Office 365..
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application {0} cannot access Exchange Web Services..
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_FAILED {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange Web Services access checked.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_FINISH {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_FINISH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking access to Exchange Web Services....
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_INPROGRESS {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_INPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check access to Exchange Web Services.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_NOTSTART {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_NOTSTART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application {0} can access Exchange Web Services..
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application {0} cannot access Microsoft Graph..
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_FAILED {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Microsoft Graph access checked.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_FINISH {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_FINISH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking access to Microsoft Graph....
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_INPROGRESS {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_INPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check access to Microsoft Graph.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_NOTSTART {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_NOTSTART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application {0} can access Microsoft Graph..
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} could not be registered in the tenant {1}..
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_FAILED {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application registered.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_FINISH {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_FINISH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registering the application....
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_INPROGRESS {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_INPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Register the application.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_NOTSTART {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_NOTSTART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} has been registered in the tenant {1} with the client ID {2}..
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registration data.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_REGISTRATION_DATA_PAGE_NAME {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_REGISTRATION_DATA_PAGE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registration type.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_REGISTRATION_TYPE_PAGE_NAME {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_REGISTRATION_TYPE_PAGE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the HTML template of the automatch report.
        /// </summary>
        public static string MergeReport {
            get {
                return ResourceManager.GetString("MergeReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Moon {
            get {
                object obj = ResourceManager.GetObject("Moon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Sun {
            get {
                object obj = ResourceManager.GetObject("Sun", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap warning_icon {
            get {
                object obj = ResourceManager.GetObject("warning_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap x_icon {
            get {
                object obj = ResourceManager.GetObject("x_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
