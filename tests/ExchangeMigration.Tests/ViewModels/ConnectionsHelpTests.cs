using System.Linq;
using C2ExchangeMigration.Common.Configuration;
using C2WinUI;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.ViewModels;
using Xunit;

namespace ExchangeMigration.Tests.ViewModels
{
    public class ConnectionsHelpTests
    {
        /// <summary>
        /// The help box: the about box is shown; the quick tour, whose program is not installed beside the console
        /// here, reports its failure; without a licence the update check opens nothing.
        /// </summary>
        [Fact]
        public void HelpBoxShowsTheAboutBoxAndReportsAMissingQuickTour()
        {
            var dialogs = new GridDialogs();
            var help = new HelpBoxViewModel(dialogs, new ConnectionsAlertsTests.NoLicence());

            help.CommandAboutBox.Execute(null);
            help.CommandQuickTour.Execute(null);
            help.CommandCheckForUpdates.Execute(null);

            Assert.IsType<DlgAboutBoxViewModel>(dialogs.Shown.Single());
            Assert.Equal(new[] { Resources.IDS_EXCEPTION_FAILED_OPEN_QUICKTOUR_WND }, dialogs.Messages);
            Assert.False(help.IsFullVersion);
        }

        /// <summary>
        /// The shipped help links: every link the console takes from the help configuration is there (a blank
        /// placeholder), and the update check's link takes the version and the retail flag.
        /// </summary>
        [Fact]
        public void EveryHelpLinkIsShipped()
        {
            Assert.All(typeof(Urls).GetProperties(), p => Assert.NotNull(p.GetValue(null)));
            Assert.Equal("about:blank?version=5.1&retail=1", string.Format(CHelpConfigLoader<HelpConfig>.Load().UrlCheckForUpdate, "5.1", "1"));
        }
    }
}
