// Stand-in for the maker's C2EWSUI rights-test dialogs: connect to EWS with the wizard's
// administrator and run the product's test action on the connected service.
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using C2Common.LogFile;
using C2EWS;
using C2EWS.Exchange;
using C2EWS.Exchange.Autodiscover;
using C2EWSUI.ConnectionWizard2;
using C2WinUI.Controls;
using Microsoft.Exchange.WebServices.Data;

namespace C2EWSUI
{
    public class CConnectionTesterOnPremisesParams
    {
        public CConnectionTesterOnPremisesParams(CExchangeService service, CSettingsExchangeConnection settings)
        {
            ExchangeService = service;
            Settings = settings;
        }

        public CExchangeService ExchangeService { get; private set; }

        public CSettingsExchangeConnection Settings { get; private set; }
    }

    public class CConnectionTesterHostedParams : CConnectionTesterOnPremisesParams
    {
        public CConnectionTesterHostedParams(CExchangeService service, CSettingsExchangeConnection settings)
            : base(service, settings)
        {
        }
    }

    /// <summary>
    /// Header, explanation, a Test button and the outcome.
    /// </summary>
    public abstract class CDlgTestRightsBase : Form
    {
        private readonly CSettingsExchangeConnection m_settings;
        private readonly IC2LogFile2 m_log;
        private readonly Label m_wndResult = new Label { Location = new Point(12, 120), Size = new Size(436, 90) };

        protected CDlgTestRightsBase(string strProductName, Image header, string strHelpUrl, IC2LogFile2 log, CSettingsExchangeConnection settings)
        {
            m_settings = settings;
            m_log = log;
            Text = strProductName + " - Test access rights";
            ClientSize = new Size(460, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            var picture = new PictureBox { Image = header, Dock = DockStyle.Top, Height = header == null ? 0 : Math.Min(header.Height, 60), SizeMode = PictureBoxSizeMode.StretchImage };
            var info = new Label { Location = new Point(12, 70), Size = new Size(436, 40), Text = "Connects to Exchange Web Services as " + settings.AdminUser.LogonName + " and opens the Inbox to test the account's access." };
            var test = new Button { Text = "&Test", Location = new Point(12, 222) };
            var help = new C2ButtonHelp { NavigationUrl = strHelpUrl, Location = new Point(93, 222) };
            var close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(373, 222) };
            test.Click += (s, e) => RunTest();
            Controls.AddRange(new Control[] { picture, info, m_wndResult, test, help, close });
            CancelButton = close;
        }

        /// <summary>
        /// Runs the test action on the connected service; the outcome is shown, not thrown.
        /// </summary>
        public bool RunTest()
        {
            try
            {
                Uri url = CCtrlCheckServerConnectivity.FindEwsUrl(m_settings, admin => new CAutodiscoverLocal(ExchangeVersion.Exchange2010_SP1, null, new NetworkCredential(admin.LogonName, admin.Password), m_log));
                var service = new CExchangeService(m_settings.ExchangeVersion);
                service.Connect(url, new WebCredentials(m_settings.AdminUser.LogonName, m_settings.AdminUser.Password));
                Test(service, m_settings);
                m_wndResult.Text = "The test succeeded: the account has access.";
                return true;
            }
            catch (Exception e)
            {
                if (m_log != null)
                    m_log.LogException(e, Text);
                m_wndResult.Text = "The test failed: " + e.Message;
                return false;
            }
        }

        protected abstract void Test(CExchangeService service, CSettingsExchangeConnection settings);
    }

    public class CDlgTestRightsOnPremises : CDlgTestRightsBase
    {
        public interface IStartupConfig
        {
            Image HeaderBarImage { get; }

            IC2LogFile2 Log { get; }

            string ProductName { get; }

            Action<CConnectionTesterOnPremisesParams> TestAction { get; }

            string UrlHelpTestRightsOnPremises { get; }
        }

        private readonly IStartupConfig m_config;

        public CDlgTestRightsOnPremises(IStartupConfig config, CSettingsExchangeConnection settings)
            : base(config.ProductName, config.HeaderBarImage, config.UrlHelpTestRightsOnPremises, config.Log, settings)
        {
            m_config = config;
        }

        protected override void Test(CExchangeService service, CSettingsExchangeConnection settings)
        {
            m_config.TestAction(new CConnectionTesterOnPremisesParams(service, settings));
        }
    }

    public class CDlgTestRightsHostedExchange : CDlgTestRightsBase
    {
        public interface IStartupConfig
        {
            Image HeaderBarImage { get; }

            IC2LogFile2 Log { get; }

            string ProductName { get; }

            Action<CConnectionTesterHostedParams> TestAction { get; }

            string UrlHelpTestRightsHostedExchange { get; }
        }

        private readonly IStartupConfig m_config;

        public CDlgTestRightsHostedExchange(IStartupConfig config, CSettingsExchangeConnection settings)
            : base(config.ProductName, config.HeaderBarImage, config.UrlHelpTestRightsHostedExchange, config.Log, settings)
        {
            m_config = config;
        }

        protected override void Test(CExchangeService service, CSettingsExchangeConnection settings)
        {
            m_config.TestAction(new CConnectionTesterHostedParams(service, settings));
        }
    }

    /// <summary>
    /// The hosted users browser; the project only supplies its configuration.
    /// </summary>
    public static class CDlgUsersBrowserHostedExchange
    {
        public interface IStartupConfig
        {
            Image HeaderBarImage { get; }

            IC2LogFile2 Log { get; }

            string ProductName { get; }

            string UrlHelpUsersBrowserHostedExchange { get; }
        }
    }
}
