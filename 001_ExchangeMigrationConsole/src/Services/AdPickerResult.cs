/*
 * Carries two string lists, one for items with mailboxes and one for those without, set once in
 * the constructor from the lists passed in; private setters block outside replacement.
 */
using System;
using System.Collections.Generic;

namespace ExchangeMigration.Console.Services
{
    class AdPickerResult
    {
        public List<string> ItemsWithMailboxes { get; private set; }
        public List<string> ItemsWithoutMailboxes { get; private set; }

        public AdPickerResult(List<string> listUsersWithMailboxes, List<string> listUsersWithoutMailboxes)
        {
            ItemsWithMailboxes = listUsersWithMailboxes;
            ItemsWithoutMailboxes = listUsersWithoutMailboxes;
        }
    }
}
