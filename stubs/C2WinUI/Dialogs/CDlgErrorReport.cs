// Stand-in for the maker's C2WinUI.Dialogs.CDlgErrorReport: shows an exception's message, with
// its full text (type, inner exceptions, stack) below for a bug report.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C2WinUI.Dialogs
{
    public class CDlgErrorReport : Form
    {
        public CDlgErrorReport(Exception exc, string strCaption)
        {
            Text = strCaption;
            ClientSize = new Size(460, 260);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            var message = new Label { Text = exc.Message, Dock = DockStyle.Top, Height = 48, Padding = new Padding(8) };
            var details = new TextBox { Text = exc.ToString(), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(details);
            Controls.Add(message);
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
        }

        public static void Show(Exception exc, string strCaption, IWin32Window owner)
        {
            using (var dlg = new CDlgErrorReport(exc, strCaption))
                dlg.ShowDialog(owner);
        }
    }
}
