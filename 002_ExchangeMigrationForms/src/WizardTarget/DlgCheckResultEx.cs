using ExchangeMigration.Forms;
using ExchangeMigration.Forms.WizardTarget;
using C2EWSUI.ConnectionWizard2;
using C2EWS;
using System.Drawing;

namespace ExchangeMigration.Forms.WizardTarget
{
    using System.Windows.Forms;

    /// <summary>
    /// This class can be used as extended DlgCheckResult with fixed designer layout.
    /// </summary>
    internal class DlgCheckResultEx : DlgCheckResult
    {
        #region Public functions
        public DlgCheckResultEx(C2EWSUI.ConnectionWizard2.ICtrlCheck check, CSettingsExchangeConnection settings)
            : base(check, settings)
        {
            // Runs after the base layout and moves the icon 5 pixels left, for example X 20
            // becomes 15.
            m_wndPictureIcon.Location = new Point(m_wndPictureIcon.Location.X - 5, m_wndPictureIcon.Location.Y);
        }
        #endregion
    }
}
