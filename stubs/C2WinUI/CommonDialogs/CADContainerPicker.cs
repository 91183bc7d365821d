// Stand-in for the maker's C2WinUI.CommonDialogs.CADContainerPicker, Windows' Active Directory
// container browser: with no directory browser here, the user types the container's distinguished
// name (OU=...,DC=...).
using System.Drawing;
using System.Windows.Forms;

namespace C2WinUI.CommonDialogs
{
    public class CADContainerPicker
    {
        /// <summary>
        /// strRootPath: the container the dialog starts from; empty for the domain's root.
        /// </summary>
        public CADContainerPicker(string strTitle, string strRootPath)
        {
            Title = strTitle;
            Result = strRootPath ?? string.Empty;
        }

        public string Title { get; private set; }

        /// <summary>
        /// The chosen container's distinguished name, after OK.
        /// </summary>
        public string Result { get; private set; }

        public DialogResult DoModal()
        {
            using (var form = new Form { Text = Title, ClientSize = new Size(420, 90), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                var label = new Label { Text = "Container (OU=...,DC=...):", Location = new Point(8, 8), AutoSize = true };
                var path = new TextBox { Text = Result, Location = new Point(8, 28), Width = 404 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(256, 58) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, 58) };
                form.Controls.AddRange(new Control[] { label, path, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                    Result = path.Text.Trim();
                return result;
            }
        }
    }
}
