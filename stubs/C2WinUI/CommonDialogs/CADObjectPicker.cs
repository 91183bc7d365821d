// Stand-in for the maker's C2WinUI.CommonDialogs.CADObjectPicker, a wrapper of Windows' Active
// Directory object picker: with no directory browser here, the user types the object's ADs path
// (LDAP://CN=...,DC=...); the chosen objects are bound through System.DirectoryServices.
using System.Collections.Generic;
using System.DirectoryServices;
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

        /// <summary>
        /// The directory object at AdsPath, bound on first use.
        /// </summary>
        public DirectoryEntry DirectoryEntry => m_entry ?? (m_entry = new DirectoryEntry(AdsPath));

        public string UPN => DirectoryEntry.Properties["userPrincipalName"].Value as string;

        private DirectoryEntry m_entry;
    }

    /// <summary>
    /// Where a picker scope looks for objects.
    /// </summary>
    public enum DirectoryScope
    {
        Domain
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

        /// <summary>
        /// Adds a scope offering the object kinds flagged, users first; the typed path is taken
        /// whatever its kind, so the flags only name the dialog (users or other objects).
        /// </summary>
        public void AddScope(DirectoryScope scope, params bool[] objectKinds)
        {
            m_bOffersUsers = (m_bOffersUsers ?? false) || (objectKinds.Length > 0 && objectKinds[0]);
        }

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        private bool? m_bOffersUsers;

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var form = new Form { Text = (m_bOffersUsers ?? UsersOnly) ? "Select User" : "Select Object", ClientSize = new Size(420, 110), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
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
