using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Engine.Services;
using EVVEREL.Licensing.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Licensing;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;
using static ExchangeMigration.Tests.ViewModels.MainJobsListTests;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// This class shares the collection's services with the other classes in it, and xUnit does not
    /// run them in parallel with each other.
    /// </summary>
    [Collection("Services")]
    public class MainWindowTests
    {
        /// <summary>
        /// Hands the start a licence built by the test (the console's own licensing always refuses) on reload only.
        /// </summary>
        class BuiltLicence : ILicensingServiceConsole
        {
            public LicenseKeyDescEx Reloaded;
            /// <summary>
            /// With License null, the start can only get a licence through ReloadLicense.
            /// </summary>
            public LicenseKeyDescEx License => null;
            public Task<LicenseKeyDescEx> ReloadLicense(CancellationToken cancellation) => Task.FromResult(Reloaded);
            /// <summary>
            /// These throw, so any start that refreshes or activates fails the test.
            /// </summary>
            public Task<LicenseKeyDesc> RefreshLicense(CancellationToken cancellation) => throw new NotSupportedException();
            public Task<LicenseKeyDesc> ActivateLicenseKey(string licenseKey, CancellationToken cancellation) => throw new NotSupportedException();
        }

        static MainWindowViewModel Window(ILicensingServiceConsole licensing, Dialogs dialogs)
        {
            var settings = new ConsoleSettingsService(new ServiceSettingsStorageCaller().Service);
            return new MainWindowViewModel(ExchangeService, new ServiceConnections(), new AlertsService(settings, new ServiceMigrationJobsManagementCaller().Service),
                NewJobs(), new MailboxMigrationsService(new MailboxMigrationsProviderManager()), settings, dialogs, licensing, Certificates);
        }

        /// <summary>
        /// Loads the window as the view does; a fatal error at start would shut the console down.
        /// </summary>
        static async Task<string> CaptionAtStart(ILicensingServiceConsole licensing, Dialogs dialogs)
        {
            var window = Window(licensing, dialogs);
            bool bShutDown = false;
            // ShudownApplication is called on a fatal start error. It is recorded here instead of
            // closing anything.
            window.ShudownApplication = () => bShutDown = true;
            await window.OnWindowLoaded();
            // On failure, the assertion message shows the dialogs that explain the shutdown.
            Assert.False(bShutDown, string.Join("\n", dialogs.Messages));
            // Only the part after the name and version is kept. It is empty for a licence with no
            // time limit.
            return window.WindowCaption.Substring((ApplicationInfo.Name + " " + ApplicationInfo.Version).Length);
        }

        [Fact]
        public async Task RefusedLicenceLeavesTheWindowNotLicensed()
        {
            var dialogs = new Dialogs();
            Assert.Equal(Resources.IDS_CAPTION_MAIN_WINDOW_NOT_LICENSED, await CaptionAtStart(Licence(), dialogs));
            // Only one message is shown. It starts with the download error, and any detail follows
            // it.
            Assert.StartsWith(Resources.IDS_LICENSE_CANNOT_DOWNLOAD, Assert.Single(dialogs.Messages));
        }

        [Theory]
        [InlineData(null, 12.0, "IDS_CAPTION_MAIN_WINDOW_DEMO_LICENCE_ONE_DAY")]
        [InlineData(null, 36.0, "IDS_CAPTION_MAIN_WINDOW_DEMO_LICENCE")]
        [InlineData(null, -1.0, "IDS_CAPTION_MAIN_WINDOW_LICENSE_DEMO_EXPIRED")]
        [InlineData("ABCD-EFGH", 12.0, "IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENCE_ONE_DAY")]
        [InlineData("ABCD-EFGH", 36.0, "IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENCE")]
        [InlineData("ABCD-EFGH", -1.0, "IDS_CAPTION_MAIN_WINDOW_TIME_LIMITED_LICENSE_EXPIRED")]
        [InlineData("ABCD-EFGH", null, null)]
        public async Task CaptionFollowsTheLicenceKindAndDaysLeft(string key, double? hoursLeft, string caption)
        {
            // A null key makes a demo licence. A null expiry means no time limit, so the caption
            // has no suffix.
            var license = new LicenseKeyDescEx(new LicenseKeyDesc(key, key == null, 10, hoursLeft.HasValue ? DateTime.UtcNow.AddHours(hoursLeft.Value) : (DateTime?)null));

            // Every caption is formatted with 2, the day count expected for 36 hours.
            // string.Format ignores the 2 where a caption has no placeholder.
            string expected = caption == null ? "" : string.Format(Resources.ResourceManager.GetString(caption), 2);
            Assert.Equal(expected, await CaptionAtStart(new BuiltLicence { Reloaded = license }, new Dialogs()));
        }
    
        /// <summary>
        /// A scheduled job that has not ended keeps the console open unless the user says Yes.
        /// </summary>
        [Theory]
        [InlineData(MessageBoxResult.Yes, true)]
        [InlineData(MessageBoxResult.No, false)]
        public void ClosingWithAScheduledJobAsksFirst(MessageBoxResult answer, bool bClose)
        {
            var job = new MigrationJobExchange(Guid.NewGuid()) { DisplayName = "Scheduled" };
            // The schedule is enabled but the job never runs, so it has not ended when the window
            // closes.
            job.MigrationScheduler.Enable = true;
            NewJobs().StoreMigrationJob(job, new MigrationAssignments(), false);
            var dialogs = new Dialogs { Answer = answer };

            // The single close warning decides the result: Yes closes and No keeps the console
            // open.
            Assert.Equal(bClose, Window(Licence(), dialogs).CanCloseApplication());
            Assert.Equal(new[] { Resources.IDS_WARNING_ARE_YOU_SURE_YOU_WANT_TO_CLOSE_THE_APPLICATION }, dialogs.Messages);
        }
    }
}
