using System.Linq;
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
    }
}
