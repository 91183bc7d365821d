using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using C2Common.Patterns;
using EVVEREL.Licensing.Http;
using EVVEREL.Licensing.Models;
using EVVEREL.Licensing.Models.Exceptions;
using EVVEREL.Licensing.PublicClient.Proxies;
using EVVEREL.Licensing.PublicClient.TrialId;
using EVVEREL.Licensing.PublicClient.UI.ViewModels;
using ExchangeMigration.Console;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Licensing;
using Xunit;

namespace ExchangeMigration.Tests.Licensing
{
    public class LicensingTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder, because xUnit makes one instance per test, and Dispose
        /// deletes it with its contents.
        /// </summary>
        readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "LicensingTests." + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(m_dir, true);

        string File(string name) => Path.Combine(m_dir, name);

        /// <summary>
        /// The console's licensing as ServiceDispatcher builds it, with its key files in the test's folder.
        /// </summary>
        LicensingServiceConsole Licensing()
        {
            var config = new MigrationLicenseConfig();
            var trialId = new TrialIdGeneratorsFactory().Create(TrialIdGeneratorType.Hardware).Proceed();
            // The V2 file is read first, and the V1 reader is the fallback.
            ILegacyLicenseReader legacy = new LegacyLicenseReaderV1(File("V2.key"), new LegacyLicenseReaderV1(File("V1.key")));
            var handler = WebRequestHandlerFactory.CreateLicensingHandler(config.ClientCertificateThumbprint, true);
            var client = new LicensingPublicWebApiClient2(new HttpClient(handler, true), config.PublicServiceUrl, ProductSeatVersion.V1);
            return new LicensingServiceConsole(client, new LicenseInfoLoader(File("License.key"), config.LicenseProductID, trialId), config, legacy, CSingletonT<CLogFile>.Instance);
        }

        /// <summary>
        /// Every case is refused. License.key exists afterwards only if it was written beforehand,
        /// so a refused reload never installs a key from a legacy file.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("License.key")]
        [InlineData("V1.key")]
        public async Task ReloadIsRefusedWithOrWithoutAKeyAndLeavesTheConsoleUnlicensed(string keyFile)
        {
            if (keyFile != null)
                System.IO.File.WriteAllText(File(keyFile), "ABCD-EFGH");
            var licensing = Licensing();

            var refusal = await Assert.ThrowsAsync<LicensingException>(() => licensing.ReloadLicense(CancellationToken.None));
            Assert.Contains("licence server refuses", refusal.Message);
            Assert.Null(licensing.License);
            Assert.Equal(keyFile == "License.key", System.IO.File.Exists(File("License.key")));
        }

        [Fact]
        public async Task KeyEnteredInTheLicenceDialogIsRefusedWithTheServersMessageAndNotInstalled()
        {
            var licensing = Licensing();
            var dialog = new DlgLicenseEnterKeyViewModel(licensing, null, null) { LicenseKey = " ABCD-EFGH " };
            bool closed = false;
            dialog.OnViewModelClose += (sender, args) => closed = true;

            // A refusal stays in the dialog: the error is shown, the dialog does not close, and no
            // key file is written.
            await dialog.Activate();

            Assert.Contains("licence server refuses", dialog.ErrorMessage);
            Assert.False(closed);
            Assert.Null(licensing.License);
            Assert.False(System.IO.File.Exists(File("License.key")));
        }

        /// <summary>
        /// The V2 text is trimmed. A blank or missing V2 falls back to V1, and with neither file
        /// the result is null.
        /// </summary>
        [Theory]
        [InlineData("\n  NEW-KEY \n", "OLD-KEY", "NEW-KEY")]
        [InlineData(" \n", "OLD-KEY", "OLD-KEY")]
        [InlineData(null, "OLD-KEY", "OLD-KEY")]
        [InlineData(null, null, null)]
        public void LegacyReaderTakesTheNewerFileFirstThenHandsOn(string v2, string v1, string expected)
        {
            if (v2 != null)
                System.IO.File.WriteAllText(File("V2.key"), v2);
            if (v1 != null)
                System.IO.File.WriteAllText(File("V1.key"), v1);

            Assert.Equal(expected, new LegacyLicenseReaderV1(File("V2.key"), new LegacyLicenseReaderV1(File("V1.key"))).ReadLicenseKey());
        }
    }
}
