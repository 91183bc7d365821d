namespace ExchangeMigration.Console.Properties {
    
    
    // The console's user settings: the last sorted column of the mailbox grid, whether the
    // "How to start" box was closed, and the "don't show again" answers of the grid's and the matching editor's
    // prompts. Kept by hand, like the Resources designer parts.
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ColumnSettingsLastSortedName {
            get {
                return ((string)(this["ColumnSettingsLastSortedName"]));
            }
            set {
                this["ColumnSettingsLastSortedName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ascending")]
        public global::System.ComponentModel.ListSortDirection ColumnSettingsLastSortedDirection {
            get {
                return ((global::System.ComponentModel.ListSortDirection)(this["ColumnSettingsLastSortedDirection"]));
            }
            set {
                this["ColumnSettingsLastSortedDirection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HowToStartWasClosedFlag {
            get {
                return ((bool)(this["HowToStartWasClosedFlag"]));
            }
            set {
                this["HowToStartWasClosedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SuppressPromptMailboxesMatchingSelection {
            get {
                return ((bool)(this["SuppressPromptMailboxesMatchingSelection"]));
            }
            set {
                this["SuppressPromptMailboxesMatchingSelection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SuppressPromptMailboxesAutomatchingSelection {
            get {
                return ((bool)(this["SuppressPromptMailboxesAutomatchingSelection"]));
            }
            set {
                this["SuppressPromptMailboxesAutomatchingSelection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowRefreshAddressesPrompt {
            get {
                return ((bool)(this["ShowRefreshAddressesPrompt"]));
            }
            set {
                this["ShowRefreshAddressesPrompt"] = value;
            }
        }
    }
}
