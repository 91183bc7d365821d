// Stand-in for the maker's C2EWSUI.ConnectionWizard.CCtrlEwsEndpointConfig: the wizard page where
// the on-premises EWS endpoint is chosen (autodiscover, or a server by name or IP address). Each
// edit goes straight into the settings it was initialized with.
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using C2Common;
using C2EWS;

namespace C2EWSUI.ConnectionWizard
{
    public class CCtrlEwsEndpointConfig : UserControl
    {
        private CSettingsExchangeConnection m_settings;
        private bool m_bLoading;
        private Label m_wndLabelDescription;
        private RadioButton m_wndRadioAutodiscover;
        private RadioButton m_wndRadioManual;
        private TextBox m_wndTextServerName;
        private Label m_wndLabelEwsUrlCaption;
        private LinkLabel m_wndLinkIPWarning;
        protected Label m_wndLabelServerName;
        protected Label m_wndLabelEwsUrl;

        public CCtrlEwsEndpointConfig()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return m_wndLabelDescription.Text; }
            set { m_wndLabelDescription.Text = value; }
        }

        public CIPCheckerConfig IPCheckerConfig { get; set; }

        /// <summary>
        /// Shows the settings' endpoint; edits go into them. The product name is not shown here.
        /// </summary>
        public void Initialize(CSettingsExchangeConnection settings, string strProductName)
        {
            m_settings = settings;
            m_bLoading = true;
            m_wndRadioAutodiscover.Checked = settings.EwsEndpointOnPremises.UseAutodiscover;
            m_wndRadioManual.Checked = !settings.EwsEndpointOnPremises.UseAutodiscover;
            m_wndTextServerName.Text = settings.EwsEndpointOnPremises.ServerName;
            m_bLoading = false;
            UpdateState();
        }

        private void OnChanged(object sender, EventArgs e)
        {
            if (m_settings != null && !m_bLoading)
            {
                m_settings.EwsEndpointOnPremises.UseAutodiscover = m_wndRadioAutodiscover.Checked;
                m_settings.EwsEndpointOnPremises.ServerName = m_wndTextServerName.Text.Trim();
                m_settings.EwsEndpointOnPremises.ManualEwsUrl = string.Empty;
            }
            UpdateState();
        }

        private void UpdateState()
        {
            string strServer = m_wndTextServerName.Text.Trim();
            m_wndTextServerName.Enabled = m_wndRadioManual.Checked;
            m_wndLabelEwsUrl.Text = m_wndRadioManual.Checked && strServer.Length > 0 ? "https://" + strServer + "/EWS/Exchange.asmx" : string.Empty;
            IPAddress address;
            bool bWarn = m_wndRadioManual.Checked && IPCheckerConfig != null && IPCheckerConfig.Enabled && IPAddress.TryParse(strServer, out address);
            if (bWarn)
            {
                string strText = IPCheckerConfig.WarningUrlText ?? string.Empty;
                int nLink = strText.LastIndexOf('\n') + 1;
                m_wndLinkIPWarning.Text = strText;
                m_wndLinkIPWarning.LinkArea = new LinkArea(nLink, strText.Length - nLink);
            }
            m_wndLinkIPWarning.Visible = bWarn;
        }

        private void OnWarningLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                HyperlinkNavigator.Open(IPCheckerConfig.WarningUrl);
            }
            catch (Exception)
            {
            }
        }

        private void InitializeComponent()
        {
            m_wndLabelDescription = new Label { Location = new Point(3, 0), Size = new Size(418, 66), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            m_wndRadioAutodiscover = new RadioButton { Text = "Use &autodiscover (recommended)", Location = new Point(20, 76), Size = new Size(380, 20), Checked = true };
            m_wndRadioManual = new RadioButton { Text = "&Connect to this server:", Location = new Point(20, 104), Size = new Size(380, 20) };
            m_wndLabelServerName = new Label { Text = "Server name:", Location = new Point(44, 136), Size = new Size(141, 13) };
            m_wndTextServerName = new TextBox { Location = new Point(190, 133), Size = new Size(220, 20) };
            m_wndLabelEwsUrlCaption = new Label { Text = "EWS URL:", Location = new Point(44, 164), Size = new Size(75, 13) };
            m_wndLabelEwsUrl = new Label { Location = new Point(125, 164), Size = new Size(300, 13) };
            m_wndLinkIPWarning = new LinkLabel { Location = new Point(44, 190), Size = new Size(380, 110), Visible = false };
            m_wndRadioAutodiscover.CheckedChanged += OnChanged;
            m_wndRadioManual.CheckedChanged += OnChanged;
            m_wndTextServerName.TextChanged += OnChanged;
            m_wndLinkIPWarning.LinkClicked += OnWarningLinkClicked;
            Controls.AddRange(new Control[] { m_wndLabelDescription, m_wndRadioAutodiscover, m_wndRadioManual, m_wndLabelServerName, m_wndTextServerName, m_wndLabelEwsUrlCaption, m_wndLabelEwsUrl, m_wndLinkIPWarning });
            Size = new Size(431, 312);
        }
    }
}
