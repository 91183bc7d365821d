/*
 * Shows Active Directory pickers and turns the choice into paths. ShowAdPicker splits the selected
 * objects by whether they carry an Exchange mailbox GUID. ShowADContainerPicker returns the chosen
 * container.
 */
using C2WinUI.CommonDialogs;
using ExchangeMigration.Console.Properties;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ExchangeMigration.Console.Services
{
    internal class PickerService : IPickerService
    {
        public AdPickerResult ShowAdPicker(bool bShowUsers)
        {
            CADObjectPicker picker = new CADObjectPicker(true);
            picker.MultiSelect = true;

            List<string> users = new List<string>();
            List<string> migratedUsers = new List<string>();

            // The two branches differ only in which scope flags are passed to AddScope.
            if (bShowUsers)
                picker.AddScope(DirectoryScope.Domain, true, false, false, false, false, false, false);
            else
                picker.AddScope(DirectoryScope.Domain, false, true, true, false, false, false, false);

            // Cancelling returns null, not an empty result.
            if (picker.ShowDialog() != DialogResult.OK)
                return null;

            // Objects with a msExchMailboxGuid value count as migrated; all others go to the users
            // list.
            foreach (var selection in picker.Result)
            {
                // determine migrated users by checking mbox GUID
                if (selection.DirectoryEntry.Properties["msExchMailboxGuid"].Value == null)
                    users.Add(selection.AdsPath);
                else
                    migratedUsers.Add(selection.AdsPath);
            }

            // Migrated paths are the first argument and unmigrated paths the second.
            return new AdPickerResult(migratedUsers, users);
        }

        public string ShowADContainerPicker()
        {
            var picker = new CADContainerPicker(Resources.IDS_USERS_FILTER_ORGANIZATION_UNIT_WND_TITLE, string.Empty);

            // Cancel yields an empty string.
            if (picker.DoModal() != DialogResult.OK)
                return string.Empty;

            return picker.Result;
        }
    }
}
