using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Office365
{
    /// <summary>
    /// Display names of Office 365 licensing plans, which the tenant reports by SKU part number.
    /// </summary>
    public static class LicensingPlans
    {
        private static readonly Dictionary<string, string> s_names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "STANDARDPACK", "Office 365 E1" },
            { "ENTERPRISEPACK", "Office 365 E3" },
            { "ENTERPRISEPREMIUM", "Office 365 E5" },
            { "DESKLESSPACK", "Office 365 F3" },
            { "SPE_E3", "Microsoft 365 E3" },
            { "SPE_E5", "Microsoft 365 E5" },
            { "SPE_F1", "Microsoft 365 F3" },
            { "O365_BUSINESS_ESSENTIALS", "Microsoft 365 Business Basic" },
            { "O365_BUSINESS_PREMIUM", "Microsoft 365 Business Standard" },
            { "SPB", "Microsoft 365 Business Premium" },
            { "EXCHANGESTANDARD", "Exchange Online (Plan 1)" },
            { "EXCHANGEENTERPRISE", "Exchange Online (Plan 2)" },
            { "EXCHANGEDESKLESS", "Exchange Online Kiosk" },
            { "EXCHANGEARCHIVE_ADDON", "Exchange Online Archiving" },
            { "STANDARDWOFFPACK_STUDENT", "Office 365 A1 for students" },
            { "STANDARDWOFFPACK_FACULTY", "Office 365 A1 for faculty" },
        };

        /// <summary>
        /// The known display name of the plan (by its SKU), the plan name itself when unknown, or an
        /// empty string for none.
        /// </summary>
        public static string ResolveName(string strPlanName)
        {
            if (string.IsNullOrEmpty(strPlanName))
                return string.Empty;

            // A tenant's plan is named "tenant:SKU" (its AccountSkuId); the SKU names the plan.
            return s_names.TryGetValue(strPlanName.Substring(strPlanName.LastIndexOf(':') + 1), out string strName) ? strName : strPlanName;
        }
    }
}
