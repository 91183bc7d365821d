// Stand-in for the maker's C2EWSUI.ConnectionWizard2 check controls: one row of the wizard's
// check list that runs a check on the settings and shows its outcome, with a link to the details.
using System;
using System.Drawing;
using System.Windows.Forms;
using C2Common.LogFile;
using C2EWS;
using C2EWSUI.ConnectionWizard;

namespace C2EWSUI.ConnectionWizard2
{
    public interface ICtrlCheck
    {
        string Title { get; }

        string Description { get; }

        ICtrlCheckState State { get; }

        /// <summary>
        /// Runs the check; a failure is returned as an error state, not thrown.
        /// </summary>
        ICtrlCheckState PerformCheck(CSettingsExchangeConnection settings, IC2LogFile2 log);
    }

    public abstract class CCtrlCheckBase : UserControl, ICtrlCheck
    {
        private readonly PictureBox m_wndIcon = new PictureBox { Location = new Point(4, 6), Size = new Size(16, 16) };
        private readonly Label m_wndTitle = new Label { Location = new Point(26, 7), Size = new Size(290, 16), AutoEllipsis = true };
        private readonly LinkLabel m_wndLinkResult = new LinkLabel { Location = new Point(320, 7), Size = new Size(90, 16), Text = "Details", Visible = false };
        private bool m_bInfoMode;

        /// <summary>
        /// A state: an error text makes it an error, else a warning text a warning, else success.
        /// </summary>
        public class CCtrlState : ICtrlCheckState
        {
            public CCtrlState(string strError)
                : this(strError, null)
            {
            }

            public CCtrlState(string strError, string strWarning)
            {
                State = !string.IsNullOrEmpty(strError) ? EnumCheckState.Error : !string.IsNullOrEmpty(strWarning) ? EnumCheckState.Warning : EnumCheckState.Success;
                Message = string.IsNullOrEmpty(strError) ? strWarning : strError;
            }

            public EnumCheckState State { get; private set; }

            public string Message { get; private set; }
        }

        private class CNotPerformed : ICtrlCheckState
        {
            public EnumCheckState State { get { return EnumCheckState.NotPerformed; } }

            public string Message { get { return null; } }
        }

        protected CCtrlCheckBase(string strApplicationName)
        {
            ApplicationName = strApplicationName;
            State = new CNotPerformed();
            Size = new Size(415, 28);
            m_wndLinkResult.LinkClicked += (s, e) => OnResultLinkClicked(s, e);
            Controls.AddRange(new Control[] { m_wndIcon, m_wndTitle, m_wndLinkResult });
            Load += (s, e) => ShowState();
        }

        public string ApplicationName { get; private set; }

        public ICtrlCheckState State { get; private set; }

        public string Title
        {
            get
            {
                switch (State.State)
                {
                    case EnumCheckState.Success: return TitleSuccess;
                    case EnumCheckState.Warning: return TitleWarning;
                    case EnumCheckState.Error: return TitleFailure;
                    default: return TitleNotPerformed;
                }
            }
        }

        public string Description
        {
            get
            {
                switch (State.State)
                {
                    case EnumCheckState.Success: return DescriptionSuccess;
                    case EnumCheckState.Warning: return DescriptionWarning;
                    case EnumCheckState.Error: return DescriptionFailure;
                    default: return string.Empty;
                }
            }
        }

        public ICtrlCheckState PerformCheck(CSettingsExchangeConnection settings, IC2LogFile2 log)
        {
            m_wndTitle.Text = TitlePerforming;
            m_wndLinkResult.Visible = false;
            Update();
            try
            {
                State = PerformCheckInternal(settings, log) ?? new CCtrlState(null, null);
            }
            catch (Exception e)
            {
                if (log != null)
                    log.LogException(e, TitleNotPerformed);
                State = new CCtrlState(e.Message);
            }
            ShowState();
            return State;
        }

        protected abstract ICtrlCheckState PerformCheckInternal(CSettingsExchangeConnection settings, IC2LogFile2 log);

        /// <summary>
        /// In info mode the details link is offered after a success too.
        /// </summary>
        protected void SwitchToInfoMode(bool bInfoMode)
        {
            m_bInfoMode = bInfoMode;
        }

        protected virtual void OnResultLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var dlg = new DlgCheckResult(this, null))
                dlg.ShowDialog(this);
        }

        protected abstract string TitleNotPerformed { get; }

        protected abstract string TitlePerforming { get; }

        protected abstract string TitleSuccess { get; }

        protected abstract string TitleFailure { get; }

        protected abstract string TitleWarning { get; }

        protected abstract string DescriptionSuccess { get; }

        protected abstract string DescriptionFailure { get; }

        protected abstract string DescriptionWarning { get; }

        private void ShowState()
        {
            m_wndTitle.Text = Title;
            m_wndIcon.Image = DlgCheckResult.StateImage(State.State, 16);
            m_wndLinkResult.Visible = State.State == EnumCheckState.Error || State.State == EnumCheckState.Warning || (m_bInfoMode && State.State == EnumCheckState.Success);
        }
    }
}
