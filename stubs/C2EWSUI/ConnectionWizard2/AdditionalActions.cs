// Stand-in for the maker's C2EWSUI.ConnectionWizard2 additional actions: links under the wizard's
// check list, to a piece of advice with its help page, or to the rights-test dialog.
using System;
using System.Drawing;
using System.Windows.Forms;
using C2Common;
using C2EWS;

namespace C2EWSUI.ConnectionWizard2
{
    public interface ICtrlAdditionalAction
    {
        /// <summary>
        /// The settings the wizard edits; the action reads them when it runs.
        /// </summary>
        void Initialize(CSettingsExchangeConnection settings);
    }

    /// <summary>
    /// The outcomes of the check list, by check title, kept by the wizard's configuration.
    /// </summary>
    public class CCtrlServerConnectionCheckListState
    {
        public CCtrlServerConnectionCheckListState()
        {
            States = new System.Collections.Generic.Dictionary<string, ConnectionWizard.EnumCheckState>();
        }

        public System.Collections.Generic.Dictionary<string, ConnectionWizard.EnumCheckState> States { get; private set; }
    }

    public abstract class CCtrlAdditionalActionBase : LinkLabel, ICtrlAdditionalAction
    {
        protected CCtrlAdditionalActionBase(string strLinkText)
        {
            Text = strLinkText;
            AutoEllipsis = true;
            Size = new Size(415, 18);
        }

        protected CSettingsExchangeConnection Settings { get; private set; }

        public void Initialize(CSettingsExchangeConnection settings)
        {
            Settings = settings;
        }
    }

    /// <summary>
    /// A link named by the advice's first line that shows the whole advice and its help link.
    /// </summary>
    public class CCtrlAdditionalAction : CCtrlAdditionalActionBase
    {
        private readonly string m_strText;
        private readonly string m_strUrl;

        public CCtrlAdditionalAction(string strText, string strUrl)
            : base((strText ?? string.Empty).Split('\n')[0].Trim().TrimEnd(':').Trim())
        {
            m_strText = strText ?? string.Empty;
            m_strUrl = strUrl;
        }

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            using (var form = new Form { Text = Text, ClientSize = new Size(560, 360), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, ShowInTaskbar = false })
            {
                var text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = m_strText.Replace("\r\n", "\n").Replace("\n", "\r\n") };
                var link = new LinkLabel { Text = m_strUrl, Dock = DockStyle.Bottom, Height = 22 };
                link.LinkClicked += (s, a) => { try { HyperlinkNavigator.Open(m_strUrl); } catch (Exception) { } };
                form.Controls.Add(text);
                form.Controls.Add(link);
                form.ShowDialog(FindForm());
            }
        }
    }

    /// <summary>
    /// Opens the rights test of the kind of server in use, on the wizard's settings.
    /// </summary>
    public class CCtrlAdditionalActionTestConnection : CCtrlAdditionalActionBase
    {
        private readonly CDlgTestRightsOnPremises.IStartupConfig m_configOnPremises;
        private readonly CDlgTestRightsHostedExchange.IStartupConfig m_configHosted;

        public CCtrlAdditionalActionTestConnection(CDlgTestRightsOnPremises.IStartupConfig configOnPremises, CDlgTestRightsHostedExchange.IStartupConfig configHosted)
            : base("Test access to the mailboxes")
        {
            m_configOnPremises = configOnPremises;
            m_configHosted = configHosted;
        }

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            using (Form dlg = Settings.UseOnPremisesExchange ? (Form)new CDlgTestRightsOnPremises(m_configOnPremises, Settings) : new CDlgTestRightsHostedExchange(m_configHosted, Settings))
                dlg.ShowDialog(FindForm());
        }
    }
}
