namespace ExchangeMigration.Console.Properties {
    
    
    // Application setting of the IMAP throttling page: the most IMAP sessions per mailbox that it accepts
    // (15, as many as Gmail allows one account at a time). Kept by hand, like Settings.Designer.cs.
    internal sealed partial class Settings {
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int ImapConnectionLimit {
            get {
                return ((int)(this["ImapConnectionLimit"]));
            }
        }
    }
}
