// Stand-in for the maker's C2EWSUI.ConnectionWizard2.DlgCheckResult: the outcome of one wizard
// check with its description and error text.
using System.Drawing;
using System.Windows.Forms;
using C2EWS;
using C2EWSUI.ConnectionWizard;

namespace C2EWSUI.ConnectionWizard2
{
    public class DlgCheckResult : Form
    {
        protected PictureBox m_wndPictureIcon;

        public DlgCheckResult(ICtrlCheck check, CSettingsExchangeConnection settings)
        {
            Text = check.Title;
            ClientSize = new Size(480, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            m_wndPictureIcon = new PictureBox { Location = new Point(20, 20), Size = new Size(32, 32), Image = StateImage(check.State.State, 32) };
            var title = new Label { Location = new Point(64, 20), Size = new Size(400, 32), Text = check.Title, Font = new Font(Font, FontStyle.Bold) };
            string strText = check.Description;
            if (!string.IsNullOrEmpty(check.State.Message) && check.State.State != EnumCheckState.Success)
                strText += "\r\n\r\n" + check.State.Message;
            if (settings != null && !string.IsNullOrEmpty(settings.AdminUser.LogonName))
                strText += "\r\n\r\nAccount: " + settings.AdminUser.LogonName;
            var text = new TextBox { Location = new Point(64, 60), Size = new Size(400, 190), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Text = (strText ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n") };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(389, 262) };
            Controls.AddRange(new Control[] { m_wndPictureIcon, title, text, ok });
            AcceptButton = CancelButton = ok;
        }

        /// <summary>
        /// A round mark in the state's colour: green, amber, red, or grey before a check.
        /// </summary>
        internal static Image StateImage(EnumCheckState state, int nSize)
        {
            Color color = state == EnumCheckState.Success ? Color.ForestGreen : state == EnumCheckState.Warning ? Color.Orange : state == EnumCheckState.Error ? Color.Firebrick : Color.Silver;
            var image = new Bitmap(nSize, nSize);
            using (Graphics g = Graphics.FromImage(image))
            using (var brush = new SolidBrush(color))
                g.FillEllipse(brush, 1, 1, nSize - 3, nSize - 3);
            return image;
        }
    }
}
