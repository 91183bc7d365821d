using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// An Office 365 licensing plan assigned to a newly created user; Guid.Empty means no plan.
    /// </summary>
    [Serializable]
    public class LicensePlan
    {
        public LicensePlan(Guid id, string strName)
        {
            Id = id;
            Name = strName ?? string.Empty;
        }

        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
