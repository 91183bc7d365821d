namespace ExchangeMigration.Console.Properties {
    using System;
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Returns the master mailbox has been finished status.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_FINISHED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_FINISHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the master mailbox has been finished status for 1 mailbox.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_FINISHED_ONE_MAILBOX {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_FINISHED_ONE_MAILBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns master mailbox is in progress status.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_INPROGRESS {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_INPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns master mailbox cannot be updated status.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_NOTSTARTED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_NOTSTARTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the items already have a match field status.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_ALREADY_MATCHED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_ALREADY_MATCHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the automatch button tooltip text.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_BUTTON_DESC {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_BUTTON_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the automatch feature help text.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_DESC {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the match public folders unmatch mode text.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_MATCH_PUBLIC_FOLDERS {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_MATCH_PUBLIC_FOLDERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the text shown in mailbox matching tooltip in case that pattern 
        ///file is selected.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_PATTERN_LIST_FILE_SELECTED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_PATTERN_LIST_FILE_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the info about missing patterns.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_PATTERN_NO_DEFINED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_PATTERN_NO_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailboxes has been matched successfully report text.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_REPORT_MATCHED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_REPORT_MATCHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailboxes has not been matched report text.
        ///
        ///The mailboxes has not been matched because the job
        ///has been started or report was created.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_REPORT_NOT_MATCHED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_REPORT_NOT_MATCHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailbox was not touched because it has already a match report text.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_REPORT_UNTOUCHED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_REPORT_UNTOUCHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the selected automatch features help text.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_SELECTED_DESC {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_SELECTED_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the selected automatch features help text.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_SELECTED_DESC_SINGLE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_SELECTED_DESC_SINGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the job wizard automatch step name.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_STEP {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_STEP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the continue without match mailboxes warning.
        /// </summary>
        public static string IDS_JOB_WIZARD_AUTOMATCH_STEP_CONTINUE_WITHOUT_MATCH {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_AUTOMATCH_STEP_CONTINUE_WITHOUT_MATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the job wizard connections step warning.
        /// </summary>
        public static string IDS_JOB_WIZARD_CONNECTION_DONT_MATCH_ARCHIVE_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_CONNECTION_DONT_MATCH_ARCHIVE_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the job wizard connections step description.
        /// </summary>
        public static string IDS_JOB_WIZARD_CONNECTIONS_STEP {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_CONNECTIONS_STEP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the text shown under imap source step header.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMAP_SOURCE_STEP_DESCRIPTION_HEADER {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMAP_SOURCE_STEP_DESCRIPTION_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the IMAP window caption in case of editing IMAP connection.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMAP_WINDOW_CAPTION_EDIT {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMAP_WINDOW_CAPTION_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the IMAP window caption in case of creating new IMAP connection.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMAP_WINDOW_CAPTION_NEW {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMAP_WINDOW_CAPTION_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Display name&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_DISPLAY_NAME {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_DISPLAY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Email/Login&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_EMAIL_LOGIN {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_EMAIL_LOGIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;First name&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_FIRST_NAME {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_FIRST_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Last name&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_LAST_NAME {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_LAST_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Line&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_LINE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_LINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Password&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_PASSWORD {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_COLUMN_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the current mailboxes status in import mailboxes window.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_CURRENT_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_CURRENT_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the failed mailboxes status in import mailboxes window.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_FAILED_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_FAILED_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the imported mailboxes status in import mailboxes window.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_IMPORTED_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_IMPORTED_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text for import mailboxes from CSV window.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_LABEL_LEGEND {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_LABEL_LEGEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of duplicate mailbox in csv file.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_LEGEND_DUPLICATE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_LEGEND_DUPLICATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of empty mailbox login in csv file.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_LEGEND_EMPTY_LOGIN {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_LEGEND_EMPTY_LOGIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of empty mailbox password in csv file.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_LEGEND_EMPTY_PASSWORD {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_CSV_LEGEND_EMPTY_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the exists mailboxes remove question.
        /// </summary>
        public static string IDS_JOB_WIZARD_IMPORT_MAILBOXES_REMOVE_EXISTS_QUESTION {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_IMPORT_MAILBOXES_REMOVE_EXISTS_QUESTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the not mailbox found warning.
        /// </summary>
        public static string IDS_JOB_WIZARD_LOAD_MAILBOXES_NO_MAILBOX {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_LOAD_MAILBOXES_NO_MAILBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Display name&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_DISPLAY_NAME {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_DISPLAY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Error reason&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_ERROR_REASON {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_ERROR_REASON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;First name&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_FIRST_NAME {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_FIRST_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Last name&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_LAST_NAME {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_LAST_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Line&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_LINE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_LINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Source email&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_SOURCE_EMAIL {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_SOURCE_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Source ID&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_SOURCE_ID {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_SOURCE_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Source mailbox type&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_SOURCE_MAILBOX_TYPE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_SOURCE_MAILBOX_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Target email&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_TARGET_EMAIL {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_TARGET_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Target ID&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_TARGET_ID {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_TARGET_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;Target mailbox type&quot; csv file column name..
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_TARGET_MAILBOX_TYPE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_COLUMN_TARGET_MAILBOX_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the failed mailbox status in import mailboxes window.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_FAILED_MAILBOX {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_FAILED_MAILBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the failed mailboxes status in import mailboxes window.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_FAILED_MAILBOXES {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_FAILED_MAILBOXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of that duplicate source ID in csv file error.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_DUPLICATED_SOURCE_ID_AND_TYPE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_DUPLICATED_SOURCE_ID_AND_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of empty mailbox source email in csv file.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_EMPTY_SOURCE_EMAIL {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_EMPTY_SOURCE_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of empty mailbox target email in csv file.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_EMPTY_TARGET_EMAIL {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_EMPTY_TARGET_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of invalid source ID in csv file error.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_INVALID_SOURCE_ID {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_INVALID_SOURCE_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of invalid source type in csv file.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_INVALID_SOURCE_TYPE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_INVALID_SOURCE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of invalid target ID in csv file error.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_INVALID_TARGET_ID {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_INVALID_TARGET_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the legend text in case of invalid target type in csv file.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_INVALID_TARGET_TYPE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_LEGEND_INVALID_TARGET_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the text in case of that mailboxes have not imported.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_NO_MAILBOXES_IMPORTED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_NO_MAILBOXES_IMPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the text on upper checkbox in import mailboxes.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_REMOVE_NOT_IMPORTED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_REMOVE_NOT_IMPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the tooltip text on upper checkbox in import mailboxes.
        /// </summary>
        public static string IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_REMOVE_NOT_IMPORTED_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_MATCH_MAILBOXES_CSV_REMOVE_NOT_IMPORTED_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the source server not selected warning.
        /// </summary>
        public static string IDS_JOB_WIZARD_NO_SOURCE_SERVER_SELECTED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_NO_SOURCE_SERVER_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the target server not selected warning.
        /// </summary>
        public static string IDS_JOB_WIZARD_NO_TARGET_SERVER_SELECTED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_NO_TARGET_SERVER_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the O365 window caption in case of editing O365 connection.
        /// </summary>
        public static string IDS_JOB_WIZARD_O365_WINDOW_CAPTION_EDIT {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_O365_WINDOW_CAPTION_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the O365 window caption in case of creating new O365 connection.
        /// </summary>
        public static string IDS_JOB_WIZARD_O365_WINDOW_CAPTION_NEW {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_O365_WINDOW_CAPTION_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the On-Premises window caption in case of editing On-Premises 
        ///connection.
        /// </summary>
        public static string IDS_JOB_WIZARD_ONPREM_WINDOW_CAPTION_EDIT {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_ONPREM_WINDOW_CAPTION_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the On-Premises window caption in case of creating new On-Premises 
        ///connection.
        /// </summary>
        public static string IDS_JOB_WIZARD_ONPREM_WINDOW_CAPTION_NEW {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_ONPREM_WINDOW_CAPTION_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the job wizard scheduler step name.
        /// </summary>
        public static string IDS_JOB_WIZARD_SCHEDULER_STEP {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SCHEDULER_STEP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the Imort from file (XML, CSV) button text.
        /// </summary>
        public static string IDS_JOB_WIZARD_SOURCE_SERVER_STEP_BUTTON_IMPORT_FROM_FILE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SOURCE_SERVER_STEP_BUTTON_IMPORT_FROM_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the manual start migration job information text.
        /// </summary>
        public static string IDS_JOB_WIZARD_SUMMARY_MANUAL_START_MIGRATION_TEXT {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SUMMARY_MANUAL_START_MIGRATION_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the delta migrations job type text.
        /// </summary>
        public static string IDS_JOB_WIZARD_SUMMARY_SCHEDULED_TYPE_DELTA_MIGRATION_TEXT {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SUMMARY_SCHEDULED_TYPE_DELTA_MIGRATION_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the full data migrations job type text.
        /// </summary>
        public static string IDS_JOB_WIZARD_SUMMARY_SCHEDULED_TYPE_FULL_DATA_MIGRATIONS_TEXT {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SUMMARY_SCHEDULED_TYPE_FULL_DATA_MIGRATIONS_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the scheduler status description for a single selected week.
        /// </summary>
        public static string IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_SELECTED_WEEK_SINGULAR {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_SELECTED_WEEK_SINGULAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the scheduler status description for several selected weeks.
        /// </summary>
        public static string IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_SELECTED_WEEKS_PLURAL {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_SELECTED_WEEKS_PLURAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the scheduler status description for a weekly schedule with an end date.
        /// </summary>
        public static string IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_WEEK_FROM_TO {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DESCRIPTION_WEEK_FROM_TO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the scheduler disabled text.
        /// </summary>
        public static string IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DISABLE {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SUMMARY_SCHEDULER_STATUS_DISABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the migrated mailboxes migration information text.
        /// </summary>
        public static string IDS_JOB_WIZARD_SUMMARY_USERS_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_SUMMARY_USERS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the job wizard target server connection test failed string.
        /// </summary>
        public static string IDS_JOB_WIZARD_TARGET_SERVER_STEP_CONNECTION_TEST_FAILED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_TARGET_SERVER_STEP_CONNECTION_TEST_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the job wizard target server connection test succeeded string.
        /// </summary>
        public static string IDS_JOB_WIZARD_TARGET_SERVER_STEP_CONNECTION_TEST_SUCCEEDED {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_TARGET_SERVER_STEP_CONNECTION_TEST_SUCCEEDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the job wizard target server step description string.
        /// </summary>
        public static string IDS_JOB_WIZARD_TARGET_SERVER_STEP_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_JOB_WIZARD_TARGET_SERVER_STEP_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the tab page text.
        /// </summary>
        public static string IDS_JOBS {
            get {
                return ResourceManager.GetString("IDS_JOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the learn more hyperlink label.
        /// </summary>
        public static string IDS_LEARN_MORE_HYPERLINK_TEXT {
            get {
                return ResourceManager.GetString("IDS_LEARN_MORE_HYPERLINK_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the licenses could not be downloaded.
        /// </summary>
        public static string IDS_LICENSE_CANNOT_DOWNLOAD {
            get {
                return ResourceManager.GetString("IDS_LICENSE_CANNOT_DOWNLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the tab header text.
        /// </summary>
        public static string IDS_LICENSE_MSG_DEMO {
            get {
                return ResourceManager.GetString("IDS_LICENSE_MSG_DEMO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the tab page text.
        /// </summary>
        public static string IDS_LICENSING {
            get {
                return ResourceManager.GetString("IDS_LICENSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the stop jobs text.
        /// </summary>
        public static string IDS_LICENSING_STOP_JOBS {
            get {
                return ResourceManager.GetString("IDS_LICENSING_STOP_JOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the &quot;How to start wizard&quot; text.
        /// </summary>
        public static string IDS_LINK_HOW_TO_START_JOB_WIZARD {
            get {
                return ResourceManager.GetString("IDS_LINK_HOW_TO_START_JOB_WIZARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the log file header cell text.
        /// </summary>
        public static string IDS_LOG_FILES {
            get {
                return ResourceManager.GetString("IDS_LOG_FILES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the button text.
        /// </summary>
        public static string IDS_LOG_FILES_WITH_DOTS {
            get {
                return ResourceManager.GetString("IDS_LOG_FILES_WITH_DOTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Logs Files ZIP Creation
        /// </summary>
        public static string IDS_LOGS_WINDOW_ZIP_LOG_FILES {
            get {
                return ResourceManager.GetString("IDS_LOGS_WINDOW_ZIP_LOG_FILES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the No mapping save question text.
        /// </summary>
        public static string IDS_MAILBOX_MATCHING_CLOSE_SAVE_QUESTION {
            get {
                return ResourceManager.GetString("IDS_MAILBOX_MATCHING_CLOSE_SAVE_QUESTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the modified title sufix.
        /// </summary>
        public static string IDS_MAILBOX_MATCHING_TITLE_MODIFIED_SUFIX {
            get {
                return ResourceManager.GetString("IDS_MAILBOX_MATCHING_TITLE_MODIFIED_SUFIX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the folder migrated items label for mailbox reports.
        /// </summary>
        public static string IDS_MAILBOX_REPORT_FOLDER_MIGRATED_ITEMS {
            get {
                return ResourceManager.GetString("IDS_MAILBOX_REPORT_FOLDER_MIGRATED_ITEMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the item&apos;s count label for mailbox reports.
        /// </summary>
        public static string IDS_MAILBOX_REPORT_FOLDER_TOTAL_ITEMS {
            get {
                return ResourceManager.GetString("IDS_MAILBOX_REPORT_FOLDER_TOTAL_ITEMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailbox reports window description.
        /// </summary>
        public static string IDS_MAILBOX_REPORT_WINDOW_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_MAILBOX_REPORT_WINDOW_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the text informing that there is nothing to show.
        /// </summary>
        public static string IDS_MAILBOX_REPORTS_NOTHING_TO_SHOW {
            get {
                return ResourceManager.GetString("IDS_MAILBOX_REPORTS_NOTHING_TO_SHOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailbox reports window title.
        /// </summary>
        public static string IDS_MAILBOX_REPORTS_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("IDS_MAILBOX_REPORTS_WINDOW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailbox reports window title part (with brackets).
        /// </summary>
        public static string IDS_MAILBOX_REPORTS_WINDOW_TITLE_BRACKETS {
            get {
                return ResourceManager.GetString("IDS_MAILBOX_REPORTS_WINDOW_TITLE_BRACKETS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailbox type name archive text.
        /// </summary>
        public static string IDS_MAILBOXTYPE_NAME_ARCHIVE {
            get {
                return ResourceManager.GetString("IDS_MAILBOXTYPE_NAME_ARCHIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailbox type name primary text.
        /// </summary>
        public static string IDS_MAILBOXTYPE_NAME_PRIMARY {
            get {
                return ResourceManager.GetString("IDS_MAILBOXTYPE_NAME_PRIMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the mailbox type name public folders text.
        /// </summary>
        public static string IDS_MAILBOXTYPE_NAME_PUBLIC_FOLDERS {
            get {
                return ResourceManager.GetString("IDS_MAILBOXTYPE_NAME_PUBLIC_FOLDERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the automatch all button text.
        /// </summary>
        public static string IDS_MATCH_MAILBOXES_BUTTON_AUTOMATCH_ALL {
            get {
                return ResourceManager.GetString("IDS_MATCH_MAILBOXES_BUTTON_AUTOMATCH_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the automatch selected button text.
        /// </summary>
        public static string IDS_MATCH_MAILBOXES_BUTTON_AUTOMATCH_SELECTED {
            get {
                return ResourceManager.GetString("IDS_MATCH_MAILBOXES_BUTTON_AUTOMATCH_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the select all button text.
        /// </summary>
        public static string IDS_MATCH_MAILBOXES_BUTTON_SELECT_ALL {
            get {
                return ResourceManager.GetString("IDS_MATCH_MAILBOXES_BUTTON_SELECT_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the refresh tooltip that informs that the header should click to refresh..
        /// </summary>
        public static string IDS_MATCH_MAILBOXES_BUTTON_TOOLTIP_HEADER_REFRESH {
            get {
                return ResourceManager.GetString("IDS_MATCH_MAILBOXES_BUTTON_TOOLTIP_HEADER_REFRESH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the select all button tooltip.
        /// </summary>
        public static string IDS_MATCH_MAILBOXES_BUTTON_TOOLTIP_SELECT_ALL {
            get {
                return ResourceManager.GetString("IDS_MATCH_MAILBOXES_BUTTON_TOOLTIP_SELECT_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the None match state text.
        /// </summary>
        public static string IDS_MATCH_STATE_NONE {
            get {
                return ResourceManager.GetString("IDS_MATCH_STATE_NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the not matched match state text.
        /// </summary>
        public static string IDS_MATCH_STATE_NOT_MATCHED {
            get {
                return ResourceManager.GetString("IDS_MATCH_STATE_NOT_MATCHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the the tooltip text describes what is the archive in case of matching unmatching archive mailboxes..
        /// </summary>
        public static string IDS_MATCH_TARGET_DESCRIPTION_ARCHIVE {
            get {
                return ResourceManager.GetString("IDS_MATCH_TARGET_DESCRIPTION_ARCHIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the the tooltip text describe what is the primary in case of matching unmatching primary mailboxes..
        /// </summary>
        public static string IDS_MATCH_TARGET_DESCRIPTION_PRIMARY {
            get {
                return ResourceManager.GetString("IDS_MATCH_TARGET_DESCRIPTION_PRIMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the tooltip view title.
        /// </summary>
        public static string IDS_MATCH_TARGET_TITLE {
            get {
                return ResourceManager.GetString("IDS_MATCH_TARGET_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the migration link text.
        /// </summary>
        public static string IDS_MIGRATION_CHECKLIST {
            get {
                return ResourceManager.GetString("IDS_MIGRATION_CHECKLIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the migration progress box finished time.
        /// </summary>
        public static string IDS_MIGRATION_PROGRESS_BOX_FINISHED_TIME {
            get {
                return ResourceManager.GetString("IDS_MIGRATION_PROGRESS_BOX_FINISHED_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the migration progress box items statistics text.
        /// </summary>
        public static string IDS_MIGRATION_PROGRESS_BOX_ITEMS_STATISTICS {
            get {
                return ResourceManager.GetString("IDS_MIGRATION_PROGRESS_BOX_ITEMS_STATISTICS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the excluded suffix after items statistics.
        /// </summary>
        public static string IDS_MIGRATION_PROGRESS_BOX_ITEMS_STATISTICS_EXCLUDED {
            get {
                return ResourceManager.GetString("IDS_MIGRATION_PROGRESS_BOX_ITEMS_STATISTICS_EXCLUDED", resourceCulture);
            }
        }
    }
}
