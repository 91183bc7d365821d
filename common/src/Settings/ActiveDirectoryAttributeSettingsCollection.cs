using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The attribute choices of the mailbox creation settings.
    /// </summary>
    [Serializable]
    public class ActiveDirectoryAttributeSettingsCollection : List<ActiveDirectoryAttributeSetting>
    {
        public ActiveDirectoryAttributeSettingsCollection()
        {
        }

        /// <summary>
        /// A null sequence throws from the List constructor. Duplicates of one attribute are kept,
        /// since nothing here removes them.
        /// </summary>
        public ActiveDirectoryAttributeSettingsCollection(IEnumerable<ActiveDirectoryAttributeSetting> settings)
            : base(settings)
        {
        }
    }
}
