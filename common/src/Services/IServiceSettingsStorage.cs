using C2ExchangeMigration.Common.Settings.Reporting;

namespace C2ExchangeMigration.Common.Services
{
    /// <summary>
    /// Migration service storage of program-wide settings.
    /// </summary>
    public interface IServiceSettingsStorage
    {
        MigrationReportingSettings DownloadReportingSettings();

        void UploadReportingSettings(MigrationReportingSettings settings);
    }
}
