namespace ExchangeMigration.Console.Properties {
    
    
    // Application settings of the Office 365 application registration: how long the certificate of a
    // registered application is valid, and how long the connection wizard waits between checks of a
    // freshly registered application. Kept by hand, like Settings.Designer.cs.
    internal sealed partial class Settings {
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("365")]
        public int ADDAppCertificateValidTimeDays {
            get {
                return ((int)(this["ADDAppCertificateValidTimeDays"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int ConnectionWizardValidateStepIntervaleSeconds {
            get {
                return ((int)(this["ConnectionWizardValidateStepIntervaleSeconds"]));
            }
        }
    }
}
