// Stand-in for the maker's C2WinUI.CommonDialogs.CADObjectPicker, a wrapper of Windows' Active
// Directory object picker: with no directory browser here, the user types the object's ADs path
// (LDAP://CN=...,DC=...).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C2WinUI.CommonDialogs
{
    public class CADObjectPickerSelection
    {
        public CADObjectPickerSelection(string strAdsPath)
        {
            AdsPath = strAdsPath;
        }

        public string AdsPath { get; private set; }
    }

    public class CADObjectPicker
    {
        /// <summary>
        /// bUsersOnly: only user objects are to be picked.
        /// </summary>
        public CADObjectPicker(bool bUsersOnly)
        {
            UsersOnly = bUsersOnly;
            Result = new List<CADObjectPickerSelection>();
        }

        public bool UsersOnly { get; private set; }

        public bool MultiSelect { get; set; }

        /// <summary>
        /// The picked objects, after OK; with MultiSelect one path per line.
        /// </summary>
        public List<CADObjectPickerSelection> Result { get; private set; }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var form = new Form { Text = UsersOnly ? "Select User" : "Select Object", ClientSize = new Size(420, 110), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                var label = new Label { Text = "ADs path (LDAP://CN=...,DC=...):", Location = new Point(8, 8), AutoSize = true };
                var path = new TextBox { Location = new Point(8, 28), Width = 404, Multiline = MultiSelect, Height = MultiSelect ? 40 : 20 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(256, 78) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, 78) };
                form.Controls.AddRange(new Control[] { label, path, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                DialogResult result = form.ShowDialog(owner);
                Result.Clear();
                if (result == DialogResult.OK)
                {
                    foreach (string line in path.Lines)
                        if (line.Trim().Length > 0)
                            Result.Add(new CADObjectPickerSelection(line.Trim()));
                }
                return result;
            }
        }
    }
}
