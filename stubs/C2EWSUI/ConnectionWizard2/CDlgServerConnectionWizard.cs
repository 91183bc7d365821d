// Stand-in for the maker's C2EWSUI.ConnectionWizard2.CDlgServerConnectionWizard: the Exchange
// connection wizard. It edits a copy of the settings over a path of pages (server type, EWS
// endpoint, administrator account, check list), runs the configured checks on the check list
// page and, on Finish, gives the edited settings as Result.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using C2EWS;
using C2EWSUI.ConnectionWizard;
using C2WinUI;
using C2WinUI.Controls;

namespace C2EWSUI.ConnectionWizard2
{
    public class CDlgServerConnectionWizard : Form
    {
        public interface IStartupConfig
        {
            IEnumerable<ICtrlCheck> CheckControls { get; }

            IEnumerable<ICtrlAdditionalAction> AdditionalActionControls { get; }

            CCtrlServerConnectionCheckListState CheckControlsState { get; set; }

            Image HeaderBarImage { get; }

            string ProductName { get; }

            CIPCheckerConfig IPCheckerEwsEndpointConfig { get; }

            string ChecklistDescription { get; }

            string MessageFailure { get; }

            string MessageSuccess { get; }

            string MessageWarning { get; }

            string EwsConnectionDescription { get; }

            string UrlHelpAdminAccountHosted { get; }

            string UrlHelpAdminAccountOnPremises { get; }

            string UrlHelpCheckList { get; }

            string UrlHelpServerLocation { get; }

            string UrlHelpServerType { get; }
        }

        private readonly IStartupConfig m_config;
        private readonly List<ICtrlCheck> m_checks;
        private readonly List<ICtrlAdditionalAction> m_actions;
        private TabPage m_selectedTab;
        private bool m_bChecksPassed;

        protected CSettingsExchangeConnection m_settings;
        protected List<TabPage> m_listPagesPath = new List<TabPage>();
        protected PictureBox m_wndHeaderBar;
        protected CWizardNavigator m_wndNavigator;
        protected Label m_wndSeparatorVertical;
        protected TabControl m_wndTabControl;
        protected TabPage m_wndPageServerType;
        protected TabPage m_wndPageAdminAccountHosted;
        protected TabPage m_wndPageAdminAccountOnPremises;
        protected TabPage m_wndPageEwsEndpoint;
        protected TabPage m_wndPageChecklist;
        protected CCtrlServerType m_wndServerType;
        protected CCtrlAdminAccount m_wndAdminAccountHosted;
        protected CCtrlAdminAccount m_wndAdminAccountOnPremises;
        protected CCtrlEwsEndpointConfig m_wndEwsEndpointConfig;
        protected Label m_wndLabelChecklistResult;
        protected Button m_wndButtonRefresh;
        protected C2ButtonHelp m_wndButtonHelp;
        protected Button m_wndButtonNext;
        protected Button m_wndButtonPrevious;
        protected Button m_wndButtonCancel;
        protected Button m_wndButtonFinish;

        /// <summary>
        /// The wizard edits a copy of the settings; the original is left as it is.
        /// </summary>
        public CDlgServerConnectionWizard(IStartupConfig config, CSettingsExchangeConnection settings)
        {
            m_config = config;
            m_settings = Copy(settings);
            m_checks = config.CheckControls.ToList();
            m_actions = config.AdditionalActionControls.ToList();
            InitializeComponent();

            Text = config.ProductName;
            m_wndHeaderBar.Image = config.HeaderBarImage;
            m_wndServerType.Initialize(m_settings);
            m_wndAdminAccountHosted.Initialize(m_settings);
            m_wndAdminAccountOnPremises.Initialize(m_settings);
            m_wndEwsEndpointConfig.IPCheckerConfig = config.IPCheckerEwsEndpointConfig;
            m_wndEwsEndpointConfig.Initialize(m_settings, config.ProductName);
            m_wndEwsEndpointConfig.Description = config.EwsConnectionDescription;
            foreach (ICtrlAdditionalAction action in m_actions)
                action.Initialize(m_settings);
        }

        /// <summary>
        /// The edited settings after Finish; null before.
        /// </summary>
        public CSettingsExchangeConnection Result { get; private set; }

        /// <summary>
        /// The page shown.
        /// </summary>
        protected TabPage SelectedTab
        {
            get { return m_selectedTab; }
            set
            {
                m_selectedTab = value;
                m_wndTabControl.TabPages.Clear();
                if (value != null)
                    m_wndTabControl.TabPages.Add(value);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdatePagesPath();
        }

        /// <summary>
        /// Server type, then EWS endpoint and account (on premises) or account (hosted), then the
        /// check list.
        /// </summary>
        protected virtual void UpdatePagesPath()
        {
            m_listPagesPath.Clear();
            m_listPagesPath.Add(m_wndPageServerType);
            m_listPagesPath.AddRange(m_settings.UseOnPremisesExchange ? new[] { m_wndPageEwsEndpoint, m_wndPageAdminAccountOnPremises } : new[] { m_wndPageAdminAccountHosted });
            m_listPagesPath.Add(m_wndPageChecklist);
            if (!m_listPagesPath.Contains(SelectedTab))
                SelectedTab = m_listPagesPath[0];
            ReloadIndex();
            RefreshIndex();
        }

        /// <summary>
        /// Rebuilds the list of steps from the path.
        /// </summary>
        protected void ReloadIndex()
        {
            m_wndNavigator.SetSteps(m_listPagesPath.Select(p => p.Text));
        }

        /// <summary>
        /// Marks the page shown in the list of steps and updates help and buttons for it.
        /// </summary>
        protected void RefreshIndex()
        {
            m_wndNavigator.Current = m_listPagesPath.IndexOf(SelectedTab);
            m_wndButtonHelp.NavigationUrl =
                SelectedTab == m_wndPageServerType ? m_config.UrlHelpServerType :
                SelectedTab == m_wndPageEwsEndpoint ? m_config.UrlHelpServerLocation :
                SelectedTab == m_wndPageAdminAccountHosted ? m_config.UrlHelpAdminAccountHosted :
                SelectedTab == m_wndPageAdminAccountOnPremises ? m_config.UrlHelpAdminAccountOnPremises : m_config.UrlHelpCheckList;
            UpdateButtonsState();
        }

        /// <summary>
        /// Stores the page shown into the settings; false keeps the wizard on it.
        /// </summary>
        protected virtual bool OnWizardNext()
        {
            if (SelectedTab == m_wndPageServerType)
            {
                m_wndServerType.StoreSettings(m_settings);
                UpdatePagesPath();
            }
            else if (SelectedTab == m_wndPageEwsEndpoint && !m_settings.EwsEndpointOnPremises.UseAutodiscover && string.IsNullOrWhiteSpace(m_settings.EwsEndpointOnPremises.ServerName) && string.IsNullOrWhiteSpace(m_settings.EwsEndpointOnPremises.ManualEwsUrl))
            {
                MessageBox.Show(this, "Enter the name or IP address of the Exchange server.", m_config.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if (SelectedTab == m_wndPageAdminAccountHosted)
                return m_wndAdminAccountHosted.StoreSettings(m_settings, m_config.ProductName);
            else if (SelectedTab == m_wndPageAdminAccountOnPremises)
                return m_wndAdminAccountOnPremises.StoreSettings(m_settings, m_config.ProductName);
            return true;
        }

        /// <summary>
        /// Back from any page but the first; Finish on the last page once no check failed.
        /// </summary>
        protected virtual void UpdateButtonsState()
        {
            int nIndex = m_listPagesPath.IndexOf(SelectedTab);
            bool bLast = nIndex == m_listPagesPath.Count - 1;
            m_wndButtonPrevious.Enabled = nIndex > 0;
            m_wndButtonNext.Visible = !bLast;
            m_wndButtonFinish.Visible = bLast;
            m_wndButtonFinish.Enabled = bLast && m_bChecksPassed;
            AcceptButton = bLast ? m_wndButtonFinish : m_wndButtonNext;
        }

        private void GoTo(TabPage page)
        {
            SelectedTab = page;
            RefreshIndex();
            if (page == m_wndPageChecklist)
                RunChecks();
        }

        /// <summary>
        /// Runs every check in turn and sums their outcomes up on the page.
        /// </summary>
        private void RunChecks()
        {
            m_bChecksPassed = false;
            UpdateButtonsState();
            m_wndLabelChecklistResult.Text = string.Empty;
            using (new CWaitCursor())
            {
                foreach (ICtrlCheck check in m_checks)
                {
                    ICtrlCheckState state = check.PerformCheck(m_settings, null);
                    m_config.CheckControlsState.States[check.Title] = state.State;
                }
            }
            List<EnumCheckState> states = m_checks.Select(c => c.State.State).ToList();
            m_bChecksPassed = !states.Contains(EnumCheckState.Error);
            m_wndLabelChecklistResult.Text = !m_bChecksPassed ? m_config.MessageFailure : states.Contains(EnumCheckState.Warning) ? m_config.MessageWarning : m_config.MessageSuccess;
            UpdateButtonsState();
        }

        private void OnNext(object sender, EventArgs e)
        {
            int nIndex = m_listPagesPath.IndexOf(SelectedTab);
            if (OnWizardNext() && nIndex + 1 < m_listPagesPath.Count)
                GoTo(m_listPagesPath[m_listPagesPath.IndexOf(SelectedTab) + 1]);
        }

        private void OnPrevious(object sender, EventArgs e)
        {
            int nIndex = m_listPagesPath.IndexOf(SelectedTab);
            if (nIndex > 0)
                GoTo(m_listPagesPath[nIndex - 1]);
        }

        private void OnFinish(object sender, EventArgs e)
        {
            Result = m_settings;
            DialogResult = DialogResult.OK;
        }

        private static CSettingsExchangeConnection Copy(CSettingsExchangeConnection settings)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, settings);
                stream.Position = 0;
                return (CSettingsExchangeConnection)formatter.Deserialize(stream);
            }
        }

        private static TabPage Page(string strText, Control content)
        {
            var page = new TabPage(strText) { BackColor = Color.White };
            content.Location = new Point(0, 0);
            content.Size = new Size(431, 312);
            page.Controls.Add(content);
            return page;
        }

        private void InitializeComponent()
        {
            m_wndHeaderBar = new PictureBox { Location = new Point(0, 0), Size = new Size(603, 60), SizeMode = PictureBoxSizeMode.StretchImage };
            m_wndNavigator = new CWizardNavigator { Location = new Point(0, 66), Size = new Size(145, 320) };
            m_wndSeparatorVertical = new Label { BorderStyle = BorderStyle.Fixed3D, Location = new Point(146, 62), Size = new Size(2, 360) };
            m_wndTabControl = new TabControl { Location = new Point(153, 66), Size = new Size(439, 320) };
            m_wndServerType = new CCtrlServerType();
            m_wndAdminAccountHosted = new CCtrlAdminAccount(true);
            m_wndAdminAccountOnPremises = new CCtrlAdminAccount(false);
            m_wndEwsEndpointConfig = new CCtrlEwsEndpointConfig();
            m_wndPageServerType = Page("Server type", m_wndServerType);
            m_wndPageAdminAccountHosted = Page("Administrator account", m_wndAdminAccountHosted);
            m_wndPageAdminAccountOnPremises = Page("Administrator account", m_wndAdminAccountOnPremises);
            m_wndPageEwsEndpoint = Page("Exchange server", m_wndEwsEndpointConfig);

            m_wndLabelChecklistResult = new Label { Location = new Point(3, 26), Size = new Size(425, 44) };
            m_wndButtonRefresh = new Button { Text = "Refresh check", Location = new Point(3, 72), Size = new Size(110, 23) };
            m_wndButtonRefresh.Click += (s, e) => RunChecks();
            var checks = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, Location = new Point(3, 100), Size = new Size(425, 110) };
            checks.Controls.AddRange(m_checks.OfType<Control>().ToArray());
            var actions = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, Location = new Point(3, 215), Size = new Size(425, 90) };
            actions.Controls.AddRange(m_actions.OfType<Control>().ToArray());
            var checklist = new Panel();
            checklist.Controls.AddRange(new Control[] { new Label { Text = m_config.ChecklistDescription, Location = new Point(3, 4), Size = new Size(425, 18), Font = new Font(Font, FontStyle.Bold) }, m_wndLabelChecklistResult, m_wndButtonRefresh, checks, actions });
            m_wndPageChecklist = Page("Check list", checklist);

            m_wndButtonHelp = new C2ButtonHelp { Location = new Point(12, 393) };
            m_wndButtonPrevious = new Button { Text = "< Back", Location = new Point(341, 393) };
            m_wndButtonNext = new Button { Text = "Next >", Location = new Point(422, 393) };
            m_wndButtonFinish = new Button { Text = "Finish", Location = new Point(422, 393), Visible = false };
            m_wndButtonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(503, 393) };
            m_wndButtonPrevious.Click += OnPrevious;
            m_wndButtonNext.Click += OnNext;
            m_wndButtonFinish.Click += OnFinish;

            ClientSize = new Size(603, 424);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            CancelButton = m_wndButtonCancel;
            Controls.AddRange(new Control[] { m_wndHeaderBar, m_wndNavigator, m_wndSeparatorVertical, m_wndTabControl, m_wndButtonHelp, m_wndButtonPrevious, m_wndButtonNext, m_wndButtonFinish, m_wndButtonCancel });
        }
    }
}
