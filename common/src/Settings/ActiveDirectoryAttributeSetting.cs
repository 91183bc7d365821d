using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// Whether one directory attribute is copied to a newly created user.
    /// </summary>
    [Serializable]
    public class ActiveDirectoryAttributeSetting
    {
        public ActiveDirectoryAttributeSetting(ActiveDirectoryAttribute attribute, bool bInclude)
        {
            Attribute = attribute;
            Include = bInclude;
        }

        public ActiveDirectoryAttribute Attribute { get; set; }

        public bool Include { get; set; }
    }
}
