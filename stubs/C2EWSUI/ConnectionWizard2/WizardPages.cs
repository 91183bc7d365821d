// Stand-in for the maker's C2EWSUI.ConnectionWizard2 wizard pages: the server type, the
// administrator account, and the list of steps at the wizard's side.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C2Common;
using C2EWS;

namespace C2EWSUI.ConnectionWizard2
{
    /// <summary>
    /// On-premises Exchange or Office 365.
    /// </summary>
    public class CCtrlServerType : UserControl
    {
        private readonly RadioButton m_wndOnPremises = new RadioButton { Text = "Exchange Server (on premises)", Location = new Point(20, 20), Size = new Size(380, 22) };
        private readonly RadioButton m_wndHosted = new RadioButton { Text = "Office 365 (hosted Exchange)", Location = new Point(20, 50), Size = new Size(380, 22) };

        public CCtrlServerType()
        {
            Controls.AddRange(new Control[] { m_wndOnPremises, m_wndHosted });
        }

        public void Initialize(CSettingsExchangeConnection settings)
        {
            m_wndOnPremises.Checked = settings.UseOnPremisesExchange;
            m_wndHosted.Checked = !settings.UseOnPremisesExchange;
        }

        public void StoreSettings(CSettingsExchangeConnection settings)
        {
            settings.UseOnPremisesExchange = m_wndOnPremises.Checked;
        }
    }

    /// <summary>
    /// The administrator's logon name (UPN or e-mail address) and password.
    /// </summary>
    public class CCtrlAdminAccount : UserControl
    {
        private readonly bool m_bHosted;
        private readonly TextBox m_wndName = new TextBox { Location = new Point(160, 20), Size = new Size(250, 20) };
        private readonly TextBox m_wndPassword = new TextBox { Location = new Point(160, 50), Size = new Size(250, 20), PasswordChar = '*' };

        public CCtrlAdminAccount(bool bHosted)
        {
            m_bHosted = bHosted;
            Controls.AddRange(new Control[]
            {
                new Label { Text = bHosted ? "Administrator's e-mail:" : "Administrator's UPN:", Location = new Point(6, 23), Size = new Size(150, 17) },
                m_wndName,
                new Label { Text = "Password:", Location = new Point(6, 53), Size = new Size(150, 17) },
                m_wndPassword,
            });
        }

        public string AdministratorPrincipalName
        {
            get { return m_wndName.Text; }
            set { m_wndName.Text = value; }
        }

        public void Initialize(CSettingsExchangeConnection settings)
        {
            CExternalUserDesc user = m_bHosted ? settings.AdminUserDescHosted : settings.AdminUserDescOnPremises;
            m_wndName.Text = user.LogonName;
            m_wndPassword.Text = user.Password;
        }

        /// <summary>
        /// False, with a message, when the name is no address or the password is empty.
        /// </summary>
        public bool StoreSettings(CSettingsExchangeConnection settings, string strProductName)
        {
            string strName = m_wndName.Text.Trim();
            if (!new CEmailAddress(strName).IsValidFormat() || m_wndPassword.Text.Length == 0)
            {
                MessageBox.Show(this, "Enter the administrator's " + (m_bHosted ? "e-mail address" : "user principal name") + " and password.", strProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            var user = new CExternalUserDesc(strName, strName, m_wndPassword.Text);
            if (m_bHosted)
                settings.AdminUserDescHosted = user;
            else
                settings.AdminUserDescOnPremises = user;
            return true;
        }
    }

    /// <summary>
    /// The steps of the wizard's path, the current one in bold.
    /// </summary>
    public class CWizardNavigator : Control
    {
        private readonly List<string> m_steps = new List<string>();
        private int m_nCurrent = -1;

        public CWizardNavigator()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public void SetSteps(IEnumerable<string> steps)
        {
            m_steps.Clear();
            m_steps.AddRange(steps);
            Invalidate();
        }

        public int Current
        {
            get { return m_nCurrent; }
            set { m_nCurrent = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                for (int i = 0; i < m_steps.Count; ++i)
                    TextRenderer.DrawText(e.Graphics, (i + 1) + ". " + m_steps[i], i == m_nCurrent ? bold : Font, new Rectangle(8, 8 + i * 24, Width - 12, 22), ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
